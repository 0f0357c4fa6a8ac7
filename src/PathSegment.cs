/*
 * A pair of node references forming an edge, compared without regard to direction, so (A, B)
 * equals (B, A).
 */
using UnityEngine;
using DG.Tweening;
using System;

[Serializable]
public class PathSegment {
    
	[SerializeField]
	public NodeComponent StartNode;
	
	[SerializeField]
	public NodeComponent EndNode;
	
	public PathSegment()
	{
		
		StartNode = null;
		EndNode = null;
	}

	public PathSegment(NodeComponent Start, NodeComponent End)
	{
		StartNode = Start;
		EndNode = End;
	}

	public override int GetHashCode ()
	{
		// XOR is symmetric, so swapped ends give the same hash, as Equals requires; a null end
		// contributes 0.
		return (StartNode != null ? StartNode.GetHashCode () : 0) ^ (EndNode != null ? EndNode.GetHashCode () : 0);
	}
	public override bool Equals (object obj)
	{
		PathSegment other = obj as PathSegment ;
		if (other != null) {
			return  (other.StartNode == this.StartNode && other.EndNode == this.EndNode) ||
                    (other.StartNode == this.EndNode && other.EndNode == this.StartNode);
		} else {
			return false;
		}
	}

	public bool Contains(NodeComponent TestNode)
	{
		return TestNode == StartNode || TestNode == EndNode;
	}

    /// <summary>
    /// Only checks that both ends are set, not that the nodes are connected.
    /// </summary>
    public bool IsValid()
    {
        return StartNode != null && EndNode != null;
    }
}
