/*
 * Static geometry and easing helpers that work on a PathComponent's world-space node positions.
 * The projection methods pair a source line taken from the DetectionComponent singleton with a
 * segment's line through Math3d.ClosestPointsOnTwoLines. They hand back the second closest point
 * only when that call succeeds.
 */
using UnityEngine;

public class PathUtils {
    /// <summary>
    //global function for checking point on segment
    /// </summary>
	public static bool PositionIsInsideSegment(Vector3 TargetPosition, SegmentCoordinates TargetSegment, PathComponent TargetPath)
	{
		var startNodePos = TargetPath.GetNodePosition(TargetSegment.Start);
		var endNodePos = TargetPath.GetNodePosition(TargetSegment.End);
        // A point within 0.005 units of the clamped nearest point counts as on the segment.
        return Vector3.Distance(TargetPosition, FindNerestPoint(TargetPosition, startNodePos, endNodePos)) < 0.005f;
	}

	public static bool ProjectLookOnSegment(ref Vector3 TestPosition, SegmentCoordinates TargetSegment, PathComponent TargetPath)
	{
		Vector3 startSegment = TargetPath.GetNodePosition(TargetSegment.Start);
		Vector3 endSegment = TargetPath.GetNodePosition(TargetSegment.End);

		Vector3 pos_0, pos_1;
		bool result = Math3d.ClosestPointsOnTwoLines (out pos_0, out pos_1, DetectionComponent.Instance.RaySourceTransform.position,
			                                          DetectionComponent.Instance.RaySourceTransform.forward,
			                                          startSegment, endSegment - startSegment);
		// TestPosition keeps its previous value when the call fails.
		if (result)
			TestPosition = pos_1;

		return result;
	}

    public static bool ProjectReticulePositionOnSegment(out Vector3 TestPosition, SegmentCoordinates TargetSegment, PathComponent TargetPath)
    {
        // Zeroed first because an out parameter must be assigned, so a failed projection yields
        // Vector3.zero.
        TestPosition = Vector3.zero;
        Vector3 startSegment = TargetPath.GetNodePosition(TargetSegment.Start);
        Vector3 endSegment = TargetPath.GetNodePosition(TargetSegment.End);

        Vector3 pos_0, pos_1;
        bool result = Math3d.ClosestPointsOnTwoLines(out pos_0, out pos_1, DetectionComponent.Instance.platformSourceTransform.position,
                                                      DetectionComponent.Instance.platformSourceTransform.forward,
                                                      startSegment, endSegment - startSegment);
        if (result)
            TestPosition = pos_1;

        return result;
    }

    public static bool ProjectLookOnSegment(ref Vector3 rayPosition, SegmentCoordinates Seg, Vector3 Direction,  PathComponent TargetPath)
    {
        Vector3 startSegment = TargetPath.GetNodePosition(Seg.Start);
        Vector3 endSegment = TargetPath.GetNodePosition(Seg.End);

        Vector3 pos_0, pos_1;
        bool result = Math3d.ClosestPointsOnTwoLines(out pos_0, out pos_1, DetectionComponent.Instance.RaySourceTransform.position,
                                                      Direction,
                                                      startSegment, endSegment - startSegment);
        if (result)
            rayPosition = pos_1;

        return result;
    }

    public static bool ProjectLookOnSegment(ref Vector3 rayPosition, PathSegment Seg, Vector3 Direction, PathComponent TargetPath)
    {
        // Both nodes must belong to TargetPath; an index of -1 would reach the list indexer and
        // throw.
        int StartSegmentIndex = TargetPath.GetNodeIndex(Seg.StartNode);
        int EndSegmentIndex = TargetPath.GetNodeIndex(Seg.EndNode);

        return ProjectLookOnSegment(ref rayPosition, new SegmentCoordinates(StartSegmentIndex, EndSegmentIndex), Direction, TargetPath);
    }

    public static Vector3 FindNerestPoint(Vector3 TestPosition, Vector3 StartPosition, Vector3 EndPosition)
    {
        //project near by the main segment
        Vector3 line = EndPosition - StartPosition;
        var distance = Vector3.Dot(TestPosition - StartPosition, line);
        // t is the projection parameter along the line, clamped to the ends. For example, start
        // (0,0,0), end (2,0,0) and test (1,1,0) give dot 2, sqrMagnitude 4, t 0.5 and result
        // (1,0,0). Test (3,5,0) gives t 1.5 and returns the end. A zero-length segment gives 0/0,
        // so both tests fail and the result is NaN.
        var t = distance / line.sqrMagnitude;
        if (t < 0f)
            return StartPosition;
        if (t > 1f)
            return EndPosition;

        return StartPosition + line * t;
    }

    public static float QuadIn(float t)
    => Mathf.Clamp01(t * t);

    public static float QuadOut(float t)
        => Mathf.Clamp01(t * (2 - t));


    public static float QuadInOut(float t)
        =>Mathf.Clamp01 (((t*= 2) <= 1 ? t * t : --t * (2 - t) + 1) / 2);

    public static float ExpIn(float t)
    {
        // Without the special case, t = 0 would give 2^-10, about 0.001. t = 1 gives 1 and t = 0.5
        // gives 0.03125. The result is not clamped.
        return t == 0 ? 0 : Mathf.Pow(2, 10 * t - 10);
    }

    public static Vector3 QuadInOutVector3(Vector3 StartPosition, Vector3 TargetPosition, float t)
    {
        // Plain linear interpolation without clamping, so t outside 0..1 extrapolates.
        return StartPosition + (TargetPosition - StartPosition) * t;
    }
}
