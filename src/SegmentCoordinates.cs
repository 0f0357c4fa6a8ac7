using UnityEngine;

[System.Serializable]
public struct SegmentCoordinates
{
	public int Start;
	public int End;

	public SegmentCoordinates(int s, int e)
	{
		Start = s;
		End = e;
	}

	public static explicit operator Vector2(SegmentCoordinates segment)
	{
		return new Vector2(segment.Start, segment.End);
	}

	public static explicit operator SegmentCoordinates(Vector2 segment )
	{
		return new SegmentCoordinates((int)segment.x, (int)segment.y);
	}

	public static bool operator !=(SegmentCoordinates s1, SegmentCoordinates s2)
	{
		return !(s1 == s2);
	}

	public static bool operator ==(SegmentCoordinates s1, SegmentCoordinates s2)
	{
		return s1.Start == s2.Start && s1.End == s2.End;
	}

	/// <returns><c>true</c>, if if the Subsegemt idices have the same index by the incoming one, <c>false</c> otherwise.</returns>
	/// <param name="NodeIndex">Node index.</param>
	public bool Contains(int NodeIndex)
	{
		return NodeIndex == Start || NodeIndex == End;
	}
}
