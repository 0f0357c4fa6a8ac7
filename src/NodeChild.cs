using UnityEngine;

// Marks a waypoint that a Node already points at, so MovingPlatform does not join it to the next one.
public class NodeChild : MonoBehaviour
{
    public bool IsChild;
}
