/*
 * Swings the object between two fixed points on x along a sine wave whose rate is speed.
 */
using UnityEngine;

public class TranslateSpawner : MonoBehaviour
{
    Vector3 pos1 = new Vector3(5, 4, 24);
    Vector3 pos2 = new Vector3(9, 4, 24);
    public float speed = 1.0f;

    void Update()
    {
        transform.position = Vector3.Lerp(pos1, pos2, (Mathf.Sin(speed * Time.time) + 1.0f) / 2.0f);
    }
}
