/*
 * Holds a graph of NodeComponent nodes whose positions are stored in this object's local space and
 * converted to world space through this transform when asked. Node indices into NodesList link the
 * pieces together: SegmentCoordinates holds a pair of indices, PathSegment holds a pair of node
 * references, and a segment counts as real only when both nodes list each other as connected.
 * Queries return nearest nodes and nearest points on segments. Two clean-up passes delete nodes
 * that sit on a straight run between their two neighbours, after linking those neighbours
 * directly. Initialize builds the list and its first node.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using System;
using System.Linq;

public class PathComponent : MonoBehaviour
{
    /// <summary>
    /// Initialize adds only node 0, which is the NodeComponent on the nodes parent object itself.
    /// </summary>
    [HideInInspector]
    public List<NodeComponent> NodesList;
    /// <summary>
    /// Unique segments and their debug line renderers, filled only by AddLineRenderers.
    /// </summary>
    List<PathSegment> SegmentsList;
    List<LineRenderer> LineRenderers;

    /// <summary>
    /// Private and not serialized, so it is null after Unity reloads the component; NodesGO falls
    /// back to the first child in that case.
    /// </summary>
    GameObject NodesGameObject;

	void Start ()
    {

	}

    /// <summary>
    /// Resets NodesList and makes the nodes parent object its first node. Calling it again keeps
    /// the same parent object but adds another NodeComponent to it, and drops every earlier node
    /// from the list.
    /// </summary>
    public void Initialize()
    {
        // make a list for nodes anyway
        NodesList = new List<NodeComponent>();

        // Create a gameobject for nodes, if it has not been created yet in editor script
        if (NodesGameObject == null)
        {
            // Created at the scene root and moved under this transform right after.
            NodesGameObject = new GameObject("NodesTransform");
        }

        NodesGameObject.transform.SetParent(this.transform);

        // Add node script to nodes parent
        NodeComponent NodeScript = NodesGameObject.AddComponent<NodeComponent>();
        NodesList.Add(NodeScript);
    }

    // Return gameobject that parents everything in the hierarchy
    public GameObject NodesGO
    {
        get
        {
            // Assumes the nodes parent is child 0 of this transform; with no children GetChild(0)
            // fails.
            return NodesGameObject != null ? NodesGameObject : this.transform.GetChild(0).gameObject;
        }
    }

    public bool IsValid()
    {
        // A path holding only the parent node still counts as valid.
        return NodesList != null && NodesList.Count >= 1;
    }

    // Return 0, if the list is null
    public int GetNodesCount()
    {
        return NodesList != null ? NodesList.Count : 0;
    }

    [HideInInspector]
    public Transform SnappedObject;
    [HideInInspector]
    public int SnapIndex = 0;

    /// <summary>
    /// Normalizes the difference of the nodes' local positions. TransformDirection applies only
    /// rotation, so the world result is still unit length. Returns zero for a null segment or one
    /// missing a node.
    /// </summary>
    public Vector3 GetSegementDirection(PathSegment TargetSegment, Space CoordinateSpace = Space.World)
    {
        if(TargetSegment == null || TargetSegment.IsValid() == false)
        {
            return Vector3.zero;
        }

        var Result = (TargetSegment.EndNode.Position - TargetSegment.StartNode.Position).normalized;

        if(CoordinateSpace== Space.Self)
        {
            return Result;
        }
        else
        {
            return transform.TransformDirection(Result);
        }
    }

    public Vector3 GetSegementDirection(NodeComponent StartNode, NodeComponent EndNode, Space CoordinateSpace = Space.World)
    {
        // Wraps the nodes in a temporary PathSegment so the null checks of the first overload
        // apply.
        return GetSegementDirection(new PathSegment(StartNode, EndNode), CoordinateSpace);
    }

    /// <summary>
    /// Unlike the node overloads, this subtracts positions already converted to the requested
    /// space, so in world space the path's scale affects the direction before normalizing. Indices
    /// are not checked, and out-of-range values make the list indexer throw.
    /// </summary>
    public Vector3 GetSegementDirection(SegmentCoordinates SegementCoord, Space CoordinateSpace = Space.World)
    {
        Vector3 startPos = GetNodePosition(SegementCoord.Start, CoordinateSpace);
        Vector3 endPos = GetNodePosition(SegementCoord.End, CoordinateSpace);
        return (endPos - startPos).normalized;
    }

    /// <summary>
    /// TargetNode must not be null; its Position is taken as local to this path.
    /// </summary>
    public Vector3 GetNodePosition(NodeComponent TargetNode, Space CoordinateSpace = Space.World)
    {
        if(CoordinateSpace== Space.Self)
        {
            return TargetNode.Position;
        }
        else
        {
            return transform.TransformPoint(TargetNode.Position);
        }
    }

    public Vector3 GetNodePosition(int NodeIndex, Space CoordinateSpace = Space.World)
    {
        if(CoordinateSpace== Space.Self)
        {
            return NodesList[NodeIndex].Position;
        }
        else
        {
            return transform.TransformPoint(NodesList[NodeIndex].Position);
        }
    }

    public List<Vector3> GetNodesPositions(Space CoordinateSpace= Space.World)
    {
        List<Vector3> NodesPositions = new List<Vector3>();
        // Output order matches NodesList, so entry i is node i; the result is empty when the list
        // is null.
        for (int i = 0; i < GetNodesCount(); i++)
        {
            NodesPositions.Add(GetNodePosition(i, CoordinateSpace));
        }

        return NodesPositions;
    }

    public Vector3 GetLastNodePosition(Space CoordinateSpace = Space.World)
    {
        // Needs at least one node; with none the index becomes -1 and the list indexer throws.
        return GetNodePosition(GetNodesCount() - 1, CoordinateSpace);
    }

    /// <summary>
    /// Returns -1 for null or for a node not in NodesList, following List.IndexOf.
    /// </summary>
    public int GetNodeIndex(NodeComponent TargetNode)
    {
        if(TargetNode == null)
        {
            return -1;
        }

        return NodesList.IndexOf(TargetNode);
    }

    public void SetNodePosition(NodeComponent TargetNode, Vector3 WorldPosition)
    {
        // Converts the world position into this path's local space before storing it, the inverse
        // of GetNodePosition in world space.
        TargetNode.Position = transform.InverseTransformPoint(WorldPosition);
    }

    public void SnapObject()
    {
        if(SnappedObject == null)
        {
            return;
        }

        // An out-of-range SnapIndex leaves the object where it is.
        if(IsValidIndex(SnapIndex))
        {
            SnappedObject.position = GetNodePosition(NodesList[SnapIndex]);
        }
    }

    public bool IsValidIndex(int Index)
    {
        return NodesList != null && (NodesList.Count>0) && Index>=0 && Index < NodesList.Count;
    }

    public bool AreConnectedNodes(int IndexA, int IndexB)
    {
        return AreConnectedNodes(NodesList[IndexA],NodesList[IndexB]);
    }

    public bool AreConnectedNodes(NodeComponent NodeA, NodeComponent NodeB)
    {
        // Both directions are required, so a one-way link from A to B does not count as a segment.
        return NodeA.IsConnectedTo(NodeB) && NodeB.IsConnectedTo(NodeA);
    }

    /// <summary>
    /// Adjust -1 values to correct indices 
    ///Make sure the segment indices is between -1 and NodeList.Count-1
    /// </summary>
    public void AdjustSegmentIndices(ref SegmentCoordinates SegementIdices)
    {
        // An empty path forces both ends to -1. Otherwise each end is clamped separately: with 3
        // nodes, (5, -4) becomes (2, -1). Here -1 stays a legal value, even though IsValidIndex
        // rejects it.
        if (NodesList == null || NodesList.Count == 0)
        {
            SegementIdices = new SegmentCoordinates(-1, -1);
            return;
        }

        int SegmentStart = SegementIdices.Start;
        int SegmentEnd = SegementIdices.End;

        SegmentStart = Mathf.Clamp(SegmentStart, -1, NodesList.Count - 1);
        SegmentEnd = Mathf.Clamp(SegmentEnd, -1, NodesList.Count - 1);

        SegementIdices.Start = SegmentStart;
        SegementIdices.End = SegmentEnd;
    }

    public bool IsValidSegment(SegmentCoordinates SegmentIndices)
    {
        // Any -1 or out-of-range end makes this false before the connection check, so
        // AreConnectedNodes never sees a bad index.
        return IsValidIndex(SegmentIndices.Start) && IsValidIndex(SegmentIndices.End) ?
            AreConnectedNodes(SegmentIndices.Start, SegmentIndices.End) : false;
    }

    /// <summary>
    /// Linear scan over world positions. On equal distances the first index wins because the test
    /// is strict. Returns -1 only when there are no nodes.
    /// </summary>
    public int GetNearestNode(Vector3 Position)
    {
        if(IsValid() == false)
        {
            return -1;
        }

        int index = 0;
        float smallestDist = Mathf.Infinity;

        for (int i = 0; i < NodesList.Count; i++)
        {
            if (Vector3.Distance(Position, GetNodePosition(i)) < smallestDist)
            {
                index = i;
                smallestDist = Vector3.Distance(Position, GetNodePosition(i));
            }
        }

        return index;
    }

    /// <summary>
    /// Checks every connection of every node, so each two-way link is measured twice, once per
    /// direction. The first link found at the smallest distance decides the reported start and end,
    /// so they can come back in either order. FindNerestPoint clamps each candidate point to its
    /// segment. With no connections the refs stay untouched and WorldPosition is returned as is.
    /// </summary>
    public Vector3 GetNearestPositionOnSegment(Vector3 WorldPosition, ref NodeComponent SegmentStartNode, ref NodeComponent SegmentEndNode)
    {
        float smallestDist = Mathf.Infinity;
        Vector3 result = WorldPosition;

        foreach (var node in NodesList)
        {
            if (node == null || node.ConnectedNodes == null)
            {
                continue;
            }

            foreach (var conNode in node.ConnectedNodes)
            {
                if (conNode == null)
                {
                    continue;
                }
                var point = PathUtils.FindNerestPoint(WorldPosition, GetNodePosition(node), GetNodePosition(conNode));
                if (Vector3.Distance(point, WorldPosition) < smallestDist)
                {
                    smallestDist = Vector3.Distance(point, WorldPosition);
                    SegmentStartNode = node;
                    SegmentEndNode = conNode;
                    result = point;
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Wraps the node version. A missing segment leaves both nodes null, which GetNodeIndex turns
    /// into -1 for both indices rather than leaving them null.
    /// </summary>
    public Vector3 GetNearestPositionOnSegment(Vector3 WorldPosition, ref int? SegmentStartIndex, ref int? SegmentEndIndex)
    {
        NodeComponent startNode = null;
        NodeComponent endNode = null;

        SegmentStartIndex = null;
        SegmentEndIndex = null;

        Vector3 position = GetNearestPositionOnSegment(WorldPosition, ref startNode, ref endNode);

        SegmentStartIndex = GetNodeIndex(startNode);
        SegmentEndIndex = GetNodeIndex(endNode);

        return position;
    }

    /// <summary>
    /// Always uses node 0 and its first connection, so it needs at least one node with one
    /// connection, and the result does not vary between calls.
    /// </summary>
    public Vector3 GetRandomSegmentDirection()
    {
        NodeComponent firstNode = NodesList[0];
        NodeComponent connectedNode = firstNode.ConnectedNodes[0];
        return GetSegementDirection(firstNode, connectedNode, Space.World);
    }

    /// <summary>
    /// More than two connections on any node means the path branches; an invalid path reports
    /// false.
    /// </summary>
    public bool IsMultiPath()
    {
        if (IsValid())
        {
            foreach (var node in NodesList)
            {
                if (node.GetConnectedNodesCount() > 2)
                {
                    return true;
                }
            }
        }

        return false;
    }
    
    /// <summary>
    /// Repeats passes until one finds no straight-through node. A node qualifies when it has
    /// exactly two connections and the directions to them have a dot product of -0.99 or less, so
    /// the neighbours lie within about 8 degrees of a straight line through it.
    /// </summary>
    public void AutoRemoveLinearPoints()
    {
        int iterationsCounter = 0;

        while (true)
        {
            bool connectedNodesFound = false;
            List<int> connectedNodesToRemove = new List<int>();

            foreach (var node in NodesList)
            {
                if (node.GetConnectedNodesCount() != 2)
                {
                    continue;
                }

                var dir1 = GetSegementDirection(new PathSegment(node, node.ConnectedNodes[0]));
                var dir2 = GetSegementDirection(new PathSegment(node, node.ConnectedNodes[1]));

                if (Vector3.Dot(dir1, dir2) <= -0.99f)
                {
                    // The neighbours are linked both ways before the middle node goes, so the path
                    // stays continuous.
                    if (!AreConnectedNodes(node.ConnectedNodes[1], node.ConnectedNodes[0]))
                    {
                        node.ConnectedNodes[0].ConnectTo(node.ConnectedNodes[1]);
                        node.ConnectedNodes[1].ConnectTo(node.ConnectedNodes[0]);
                    }

                    // Indices are only collected here, because removing nodes inside the foreach
                    // would invalidate the enumerator.
                    connectedNodesToRemove.Add(GetNodeIndex(node));

                    connectedNodesFound = true;
                }
            }

            // Remove found connected nodes
            if (connectedNodesToRemove != null && connectedNodesToRemove.Count > 0)
            {
                foreach (int i in connectedNodesToRemove)
                {
                    // Destroys only the NodeComponent, not its GameObject. Slots are nulled rather
                    // than removed, so the other collected indices still point at the right nodes
                    // until RemoveAll compacts the list.
                    DestroyImmediate(NodesList[i]);
                    NodesList[i] = null;
                }

                // Destroyed components compare equal to null through Unity's overloaded ==, so
                // they are dropped here too.
                NodesList.RemoveAll(o => o == null);

                // Remove null references from connections
                foreach (var node in NodesList)
                {
                    if (node == null)
                    {
                        continue;
                    }

                    // Runs on every surviving node once the destroyed ones are gone from the list.
                    node.RemoveNullConnections();
                }
            }


            // The break is tested before the counter rises, so at most 102 passes run.
            if (!connectedNodesFound || iterationsCounter > 100)
            {
                break;
            }

            iterationsCounter++;
        }

        return;
    }

    /// <summary>
    /// One-shot flag set by the first RemoveSnapPoints call, even one with an empty list; every
    /// later call returns at once.
    /// </summary>
    public bool SnapPointAlreadyRemoved { private set; get; }

    /// <summary>
    /// Works like AutoRemoveLinearPoints, but only on the given indices, in a single pass, and with
    /// a looser test. An absolute dot of 0.95 or more lets the two directions be within about 18
    /// degrees of parallel or of opposite. Indices out of range and nodes without exactly two
    /// connections are skipped.
    /// </summary>
    public void RemoveSnapPoints(List<int> SnapIndicesList)
    {
        if (SnapPointAlreadyRemoved) return;
        SnapPointAlreadyRemoved = true;

        if (SnapIndicesList == null || SnapIndicesList.Count <= 0)
        {
            return;
        }

        List<NodeComponent> nodeslistLisr = new List<NodeComponent>();


        foreach (int i in SnapIndicesList)
        {
            if (!IsValidIndex(i))
            {
                continue;
            }
            NodeComponent currentNode = NodesList[i];

            if (currentNode.GetConnectedNodesCount() != 2)
            {
                continue;
            }

            var dir1 = GetSegementDirection(new PathSegment(currentNode, currentNode.ConnectedNodes[0]));
            var dir2 = GetSegementDirection(new PathSegment(currentNode, currentNode.ConnectedNodes[1]));

            if (Mathf.Abs(Vector3.Dot(dir1, dir2)) >= 0.95f)
            {
                if (!AreConnectedNodes(currentNode.ConnectedNodes[0], currentNode.ConnectedNodes[0]))
                {
                    currentNode.ConnectedNodes[0].ConnectTo(currentNode.ConnectedNodes[1]);
                    currentNode.ConnectedNodes[1].ConnectTo(currentNode.ConnectedNodes[0]);
                }

                nodeslistLisr.Add(currentNode);
            }
        }

        if (nodeslistLisr == null || nodeslistLisr.Count <= 0)
        {
            return;
        }

        // Destruction waits until all indices are examined, because the given indices refer to
        // NodesList before any node is removed.
        foreach (NodeComponent n in nodeslistLisr)
        {
            DestroyImmediate(n);
        }

        foreach (NodeComponent n in NodesList)
        {
            n.RemoveNullConnections();
        }

        // Compacts the list last; destroyed components compare equal to null.
        NodesList.RemoveAll(o => o == null);

    }

    public void RemoveSnapPoints(int[] SnapIndicesArray)
    {
        // Converts the array with LINQ ToList and shares the one-shot flag with the list version.
        RemoveSnapPoints(SnapIndicesArray.ToList());
    }

    public void UpdateSegmentColor(SegmentCoordinates seg)
    {
    }

    /// <summary>
    //Debug methods for checking the Path on the scene
    /// </summary>
    void AddLineRenderers()
    {
        // prepaer data
        SegmentsList = new List<PathSegment>();
        // Debug drawing that creates one LineRenderer per unique segment.
        LineRenderers = new List<LineRenderer>();

        foreach (NodeComponent node in NodesList)
        {
            if (node.IsConnectedNodesListEmpty())
            {
                continue;
            }

            foreach (NodeComponent conNode in node.ConnectedNodes)
            {
                PathSegment seg = new PathSegment(node, conNode);
                // PathSegment.Equals ignores direction, so A to B and B to A produce a single
                // segment and a single line.
                if (SegmentsList.Contains(seg))
                {
                    continue;
                }

                SegmentsList.Add(seg);
            }
        }


        // create actual line renderers
        foreach (PathSegment seg in SegmentsList)
        {
            // Each line gets its own new GameObject named from the segment and its own
            // Standard-shader material, with width 0.1 at both ends.
            GameObject GO = new GameObject(seg.ToString());

            LineRenderer LR = GO.AddComponent<LineRenderer>();

            LR.useWorldSpace = false;
            LR.SetVertexCount(2);
            LR.SetWidth(0.1f, 0.1f);

            LR.SetPosition(0, GetNodePosition(seg.StartNode));
            LR.SetPosition(1, GetNodePosition(seg.EndNode));

            LR.material = new Material(Shader.Find("Standard"));

            LineRenderers.Add(LR);
        }
    }
}
