// Stand-in for the Unity engine's Collider, BoxCollider, SphereCollider and CapsuleCollider:
// shapes reduced to their world bounding boxes (a sphere is ray-tested exactly).
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        bool m_Enabled = true;

        public bool isTrigger;

        // A Collider is not a Behaviour in Unity but can be switched off all the same.
        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        // The Rigidbody on this object or the nearest parent that has one.
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody rb = t.gameObject.GetComponent<Rigidbody>();
                    if (rb != null)
                        return rb;
                }
                return null;
            }
        }

        // World-space bounding box; empty when the collider is disabled or its object inactive, as in Unity.
        public Bounds bounds
        {
            get
            {
                if (!IsLive)
                    return new Bounds(Vector3.zero, Vector3.zero);
                return WorldBounds();
            }
        }

        // In the physics world: enabled, not destroyed, on an active object, with a shape.
        internal bool IsLive
        {
            get { return !m_Destroyed && m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy && HasShape; }
        }

        internal virtual bool HasShape
        {
            get { return true; }
        }

        internal virtual Bounds WorldBounds()
        {
            return new Bounds(transform.position, Vector3.zero);
        }

        // The first point where a ray (unit direction) enters the shape; false when it misses or starts inside.
        internal virtual bool IntersectRay(Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
        {
            Bounds b = WorldBounds();
            return Physics.RayBox(origin, direction, b.min, b.max, out distance, out normal);
        }

        // Bounds of a local box transformed to world space: its 8 corners, encapsulated.
        internal static Bounds TransformBox(Matrix4x4 m, Vector3 center, Vector3 size)
        {
            Vector3 e = size * 0.5f;
            Bounds result = new Bounds(m.MultiplyPoint3x4(center - e), Vector3.zero);
            for (int i = 1; i < 8; i++)
            {
                Vector3 corner = new Vector3(
                    (i & 1) != 0 ? center.x + e.x : center.x - e.x,
                    (i & 2) != 0 ? center.y + e.y : center.y - e.y,
                    (i & 4) != 0 ? center.z + e.z : center.z - e.z);
                result.Encapsulate(m.MultiplyPoint3x4(corner));
            }
            return result;
        }

        internal static float MaxAbs(float a, float b, float c)
        {
            return Math.Max(Math.Abs(a), Math.Max(Math.Abs(b), Math.Abs(c)));
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal override Bounds WorldBounds()
        {
            return TransformBox(transform.localToWorldMatrix, center, size);
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;

        internal Vector3 WorldCenter
        {
            get { return transform.TransformPoint(center); }
        }

        // The radius scaled by the largest axis of the lossy scale, as the engine does.
        internal float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return Math.Abs(radius) * MaxAbs(s.x, s.y, s.z);
            }
        }

        internal override Bounds WorldBounds()
        {
            float r = WorldRadius;
            return new Bounds(WorldCenter, new Vector3(r, r, r) * 2f);
        }

        internal override bool IntersectRay(Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            Vector3 c = WorldCenter;
            float r = WorldRadius;
            Vector3 oc = origin - c;
            float b = Vector3.Dot(oc, direction);
            float cc = Vector3.Dot(oc, oc) - r * r;
            if (cc < 0f)
                return false; // starts inside
            float disc = b * b - cc;
            if (disc < 0f)
                return false;
            float t = -b - (float)Math.Sqrt(disc);
            if (t < 0f)
                return false;
            distance = t;
            normal = r > 0f ? (origin + direction * t - c) / r : -direction;
            return true;
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        public float height = 2f;
        // The axis of the capsule: 0 = X, 1 = Y, 2 = Z.
        public int direction = 1;

        internal override Bounds WorldBounds()
        {
            Vector3 s = transform.lossyScale;
            int axis = Mathf.Clamp(direction, 0, 2);
            float axisScale = Math.Abs(s[axis]);
            float radiusScale = Math.Max(Math.Abs(s[(axis + 1) % 3]), Math.Abs(s[(axis + 2) % 3]));
            float r = Math.Abs(radius) * radiusScale;
            float h = Math.Max(Math.Abs(height) * axisScale, 2f * r);
            Vector3 localAxis = Vector3.zero;
            localAxis[axis] = 1f;
            Vector3 worldAxis = transform.rotation * localAxis;
            Vector3 c = transform.TransformPoint(center);
            Vector3 half = worldAxis * (h * 0.5f - r);
            Vector3 ext = new Vector3(r, r, r);
            Bounds result = new Bounds(c + half, ext * 2f);
            result.Encapsulate(new Bounds(c - half, ext * 2f));
            return result;
        }
    }
}
