/*
 * Path graph node that stores a position and a list of neighbouring nodes. SetNodeAttachements
 * makes links in both directions and ConnectTo makes them one way. Helpers drop null or destroyed
 * neighbours before counting them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class NodeComponent : MonoBehaviour
{
    //////////////////////////////////// ENGINE METHODS:

    public Vector3 Position;

    public List<NodeComponent> ConnectedNodes;

    public NodeComponent()
    {

        ConnectedNodes = new List<NodeComponent>();
        ConnectedNodes.Clear();
    }

    /// <summary>
    /// A new node takes the previous node's position and is linked to it both ways. Without one, it
    /// sits at the origin.
    /// </summary>
    public void SetNodeAttachements(NodeComponent PreviousNode)
    {

        if (PreviousNode != null)
        {
            Position = PreviousNode.Position;
            PreviousNode.ConnectTo(this);
            this.ConnectTo(PreviousNode);
        }
        else
        {
            Position = Vector3.zero;
        }
    }

    public void ConnectTo(NodeComponent NewNode)
    {
        // Null and duplicate links are ignored.
        if (NewNode != null && !ConnectedNodes.Contains(NewNode))
        {
            ConnectedNodes.Add(NewNode);
        }
    }

    public bool IsConnectedNodesListEmpty()
    {
        // Destroyed Unity objects compare equal to null, so this also drops destroyed neighbours.
        ConnectedNodes.RemoveAll(new Predicate<NodeComponent>(o => o == null));
        return ConnectedNodes.Count == 0;
    }

    public void RemoveNullConnections()
    {
        ConnectedNodes.RemoveAll(new Predicate<NodeComponent>(o => o==null));
    }

    public void TryToDisconnect(NodeComponent TargetNode)
    {
        if (ConnectedNodes.Contains(TargetNode))
        {
            ConnectedNodes.Remove(TargetNode);
        }
    }

    public bool IsConnectedTo(NodeComponent OtherNode)
    {
        return ConnectedNodes.Contains(OtherNode);
    }

    public int GetConnectedNodesCount()
    {
        // Prunes null entries before counting.
        return IsConnectedNodesListEmpty() ? 0 : ConnectedNodes.Count;
    }

}
