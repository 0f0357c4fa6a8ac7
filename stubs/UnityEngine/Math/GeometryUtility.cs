// Stand-in for the Unity engine's GeometryUtility: real math, written for the headless build.
using System;

namespace UnityEngine
{
    public static partial class GeometryUtility
    {
        // CalculateFrustumPlanes(Camera) is in Camera.cs

        // Gribb/Hartmann extraction from a world-to-clip matrix (OpenGL clip space, -w <= z <= w).
        // Normals point into the frustum and are unit length. Order: left, right, bottom, top, near, far.
        public static Plane[] CalculateFrustumPlanes(Matrix4x4 worldToProjectionMatrix)
        {
            Vector4 r0 = worldToProjectionMatrix.GetRow(0);
            Vector4 r1 = worldToProjectionMatrix.GetRow(1);
            Vector4 r2 = worldToProjectionMatrix.GetRow(2);
            Vector4 r3 = worldToProjectionMatrix.GetRow(3);

            Plane[] planes = new Plane[6];
            planes[0] = MakePlane(r3 + r0);
            planes[1] = MakePlane(r3 - r0);
            planes[2] = MakePlane(r3 + r1);
            planes[3] = MakePlane(r3 - r1);
            planes[4] = MakePlane(r3 + r2);
            planes[5] = MakePlane(r3 - r2);
            return planes;
        }

        // False when the box lies wholly on the negative side of any plane.
        public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
        {
            if (planes == null)
            {
                throw new ArgumentNullException("planes");
            }
            Vector3 center = bounds.center;
            Vector3 extents = bounds.extents;
            for (int i = 0; i < planes.Length; i++)
            {
                Vector3 n = planes[i].normal;
                float radius = extents.x * Math.Abs(n.x) + extents.y * Math.Abs(n.y) + extents.z * Math.Abs(n.z);
                float dist = Vector3.Dot(n, center) + planes[i].distance;
                if (dist + radius < 0f)
                {
                    return false;
                }
            }
            return true;
        }

        private static Plane MakePlane(Vector4 p)
        {
            float len = (float)Math.Sqrt(p.x * p.x + p.y * p.y + p.z * p.z);
            Plane plane = new Plane();
            if (len > 0f)
            {
                plane.normal = new Vector3(p.x / len, p.y / len, p.z / len);
                plane.distance = p.w / len;
            }
            return plane;
        }
    }
}
