using UnityEngine;
using System.Collections.Generic;

// A waypoint that branches: MovingPlatform makes a segment from it to each of these waypoints.
public class Node : MonoBehaviour
{
    public List<GameObject> Nodes = new List<GameObject>();
}
