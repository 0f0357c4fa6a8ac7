/*
 * Snaps this object onto anchorPoint in LateUpdate, after that frame's Update movement.
 */
using UnityEngine;

public class SpawnerAnchorFix : MonoBehaviour
{
    public Transform anchorPoint;

    void LateUpdate ()
    {
        transform.position = anchorPoint.position;
    }
}
