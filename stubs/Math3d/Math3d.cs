// Stand-in for the Math3d helper class (3D line geometry): the two functions the game calls,
// written for the headless build from the game's calls.
using System;
using UnityEngine;

public static class Math3d
{
    /// <summary>
    /// Finds the point on each of the lines p1 + s * v1 and p2 + t * v2 where the two lines come
    /// closest. Returns false, with both points zero, when the lines are parallel (or a direction
    /// is zero).
    /// </summary>
    public static bool ClosestPointsOnTwoLines(out Vector3 closestPointLine1, out Vector3 closestPointLine2, Vector3 linePoint1, Vector3 lineVec1, Vector3 linePoint2, Vector3 lineVec2)
    {
        // The segment between the two points is perpendicular to both directions:
        //   v1 . (r + s v1 - t v2) = 0 and v2 . (r + s v1 - t v2) = 0, with r = p1 - p2.
        double a = Vector3.Dot(lineVec1, lineVec1);
        double b = Vector3.Dot(lineVec1, lineVec2);
        double e = Vector3.Dot(lineVec2, lineVec2);
        Vector3 r = linePoint1 - linePoint2;
        double c = Vector3.Dot(lineVec1, r);
        double f = Vector3.Dot(lineVec2, r);
        double d = a * e - b * b;

        // d is a * e * sin^2 of the angle between the lines: under 1e-6 (about 0.06 degrees) counts
        // as parallel, as the dot products carry float rounding.
        if (a <= 0.0 || e <= 0.0 || d <= 1e-6 * a * e)
        {
            closestPointLine1 = Vector3.zero;
            closestPointLine2 = Vector3.zero;
            return false;
        }

        double s = (b * f - c * e) / d;
        double t = (a * f - b * c) / d;
        closestPointLine1 = linePoint1 + lineVec1 * (float)s;
        closestPointLine2 = linePoint2 + lineVec2 * (float)t;
        return true;
    }

    /// <summary>
    /// The angle in radians between two unit vectors: the arc cosine of their dot product, clamped
    /// to -1..1 against rounding.
    /// </summary>
    public static float DotProductAngle(Vector3 vec1, Vector3 vec2)
    {
        double dot = Vector3.Dot(vec1, vec2);
        return (float)Math.Acos(Math.Max(-1.0, Math.Min(1.0, dot)));
    }
}
