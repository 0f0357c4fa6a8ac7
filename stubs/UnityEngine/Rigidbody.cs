// Stand-in for the Unity engine's Rigidbody, RigidbodyConstraints and CollisionDetectionMode:
// the settings are kept, nothing is simulated (no gravity, forces or velocity integration);
// SweepTest sweeps the body's collider bounds.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RigidbodyConstraints
    {
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64,
        FreezeRotation = 112,
        FreezeAll = 126
    }

    public enum CollisionDetectionMode
    {
        ContinuousDynamic = 2
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public bool useGravity = true;
        public RigidbodyConstraints constraints;
        public float mass = 1f;
        public float drag;
        public float angularDrag = 0.05f;
        public CollisionDetectionMode collisionDetectionMode;

        // Sets or clears the three rotation constraints, as the engine does.
        public bool freezeRotation
        {
            get { return (constraints & RigidbodyConstraints.FreezeRotation) == RigidbodyConstraints.FreezeRotation; }
            set
            {
                if (value)
                    constraints |= RigidbodyConstraints.FreezeRotation;
                else
                    constraints &= ~RigidbodyConstraints.FreezeRotation;
            }
        }

        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        // Moves the body at once (the engine moves it at the next physics step).
        public void MovePosition(Vector3 position)
        {
            transform.position = position;
        }

        // Moves the bounds of this body's solid colliders along direction and reports the first other
        // solid collider they would hit within maxDistance. Colliders already overlapping (or touching)
        // at the start are not reported.
        public bool SweepTest(Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            if (direction.sqrMagnitude < 1e-12f || m_Destroyed || !gameObject.activeInHierarchy)
                return false;
            Vector3 dir = direction.normalized;

            var own = new List<Collider>();
            foreach (Collider c in gameObject.GetComponentsInChildren<Collider>())
            {
                if (c.IsLive && !c.isTrigger && c.attachedRigidbody == this)
                    own.Add(c);
            }
            if (own.Count == 0)
                return false;

            bool found = false;
            float best = float.PositiveInfinity;
            foreach (Collider other in Physics.LiveColliders())
            {
                if (other.isTrigger || other.attachedRigidbody == this)
                    continue;
                Bounds ob = other.WorldBounds();
                foreach (Collider c in own)
                {
                    Bounds b = c.WorldBounds();
                    Vector3 grow = b.extents - new Vector3(Physics.k_Skin, Physics.k_Skin, Physics.k_Skin);
                    grow = Vector3.Max(grow, Vector3.zero);
                    float t;
                    Vector3 normal;
                    if (!Physics.RayBox(b.center, dir, ob.min - grow, ob.max + grow, out t, out normal))
                        continue;
                    t = System.Math.Max(0f, t - Physics.k_Skin); // the true gap
                    if (t > maxDistance || t >= best)
                        continue;
                    best = t;
                    found = true;
                    hitInfo.m_Collider = other;
                    hitInfo.distance = t;
                    hitInfo.normal = normal;
                    hitInfo.point = ob.ClosestPoint(b.center + dir * t);
                }
            }
            return found;
        }
    }
}
