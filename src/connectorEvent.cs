/*
 * Every frame, hides GameObjectTohide once this object's local rotation comes within 4 degrees of
 * compareWith's local rotation.
 */
using UnityEngine;

public class connectorEvent : MonoBehaviour
{
    public Transform compareWith;
    public float ToleranceDistance;

    public GameObject GameObjectTohide;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Quaternion.Angle(transform.localRotation, compareWith.localRotation) < 4)
        {
            GameObjectTohide.SetActive(false);
        }
    }
}
