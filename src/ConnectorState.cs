/*
 * Tracks whether this object sits at its TargetTransform, using the same test as ConnectorScript:
 * within ToleranceDistance in position and under 4 degrees in local rotation. While
 * TargetTransform is set, turnedOff is recomputed each frame for ConnectorScript instances to
 * read. attachedConnector exposes a ConnectorScript on the same object, so a downstream connector
 * can chain from its InputLine.
 */
using UnityEngine;
using DG.Tweening;

public class ConnectorState : MonoBehaviour
{
    public Transform TargetTransform;
    [HideInInspector]
    public ConnectorScript attachedConnector;
    public bool getParentPos;
    private Transform transformToCompareTo;
    public float ToleranceDistance = 0.05f;
    public bool turnedOff = true;

    void Start()
    {
        if (getParentPos)
        {
            transformToCompareTo = transform.parent == null ? transform : transform.parent;
        }
        else
        {
            transformToCompareTo = transform;
        }

        attachedConnector = GetComponent<ConnectorScript>();
    }

    void Update()
    {
        if (TargetTransform == null)
        {
            return;
        }

        if (Vector3.Distance(transformToCompareTo.position, TargetTransform.position) <= ToleranceDistance &&
            Mathf.Abs(Quaternion.Angle(transformToCompareTo.localRotation, TargetTransform.localRotation)) < 4f)
        {
            turnedOff = false;
        }
        else
        {
            if (!turnedOff)
            {
                turnedOff = true;
            }
        }
    }
}
