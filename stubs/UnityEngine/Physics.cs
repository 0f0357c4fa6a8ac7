// Stand-in for the Unity engine's Physics: raycasts against the colliders' world bounds (spheres
// exactly), and the trigger and collision messages sent once a frame; nothing is simulated.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class Physics
    {
        // Every layer but "Ignore Raycast" (2), the engine's default for queries.
        public const int DefaultRaycastLayers = ~(1 << 2);

        // Bounds must overlap by more than this to touch; sweeps slide along faces this close.
        internal const float k_Skin = 1e-4f;

        class Contact
        {
            public Collider A;
            public Collider B;
            public Rigidbody BodyA;
            public Rigidbody BodyB;
            public bool Trigger;
        }

        // The pairs overlapping at the last step, keyed by the two colliders' instance ids (smaller first).
        static readonly Dictionary<(int, int), Contact> s_Contacts = new Dictionary<(int, int), Contact>();

        // Forgets every contact; Engine.Reset calls it.
        internal static void Reset()
        {
            s_Contacts.Clear();
        }

        // ---- queries ----

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(origin, direction, maxDistance, layerMask, null, out hitInfo);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(ray.origin, ray.direction, maxDistance, layerMask, null, out hitInfo);
        }

        // Every collider along the ray, nearest first.
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = new List<RaycastHit>();
            RaycastHit nearest;
            Cast(origin, direction, maxDistance, layerMask, hits, out nearest);
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        // Triggers are hit (the engine's default); a collider the ray starts inside is not.
        static bool Cast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask, List<RaycastHit> all, out RaycastHit nearest)
        {
            nearest = new RaycastHit();
            if (direction.sqrMagnitude < 1e-12f || !(maxDistance >= 0f))
                return false;
            Vector3 dir = direction.normalized;
            bool found = false;
            float best = float.PositiveInfinity;
            foreach (Collider c in LiveColliders())
            {
                if (((1 << c.gameObject.layer) & layerMask) == 0)
                    continue;
                float t;
                Vector3 normal;
                if (!c.IntersectRay(origin, dir, out t, out normal) || t > maxDistance)
                    continue;
                var hit = new RaycastHit { m_Collider = c, point = origin + dir * t, normal = normal, distance = t };
                if (all != null)
                    all.Add(hit);
                if (t < best)
                {
                    best = t;
                    nearest = hit;
                    found = true;
                }
            }
            return found;
        }

        // The colliders in the physics world: enabled, on active objects.
        internal static List<Collider> LiveColliders()
        {
            var list = new List<Collider>();
            foreach (GameObject go in Engine.AllGameObjects())
            {
                if (!go.activeInHierarchy)
                    continue;
                foreach (Component c in go.m_Components)
                {
                    if (c is Collider col && col.IsLive)
                        list.Add(col);
                }
            }
            return list;
        }

        // Where a ray (unit direction) enters the box [lo, hi], with the face normal. False when it
        // misses, when the box is behind, or when the origin is inside the box.
        internal static bool RayBox(Vector3 origin, Vector3 direction, Vector3 lo, Vector3 hi, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            float tMin = float.NegativeInfinity;
            float tMax = float.PositiveInfinity;
            int axis = -1;
            float sign = 0f;
            for (int i = 0; i < 3; i++)
            {
                float o = origin[i];
                float d = direction[i];
                if (Math.Abs(d) < 1e-12f)
                {
                    if (o < lo[i] || o > hi[i])
                        return false;
                    continue;
                }
                float near = ((d > 0f ? lo[i] : hi[i]) - o) / d;
                float far = ((d > 0f ? hi[i] : lo[i]) - o) / d;
                if (near > tMin)
                {
                    tMin = near;
                    axis = i;
                    sign = d > 0f ? -1f : 1f;
                }
                if (far < tMax)
                    tMax = far;
                if (tMin > tMax)
                    return false;
            }
            if (axis < 0 || tMin < 0f)
                return false;
            distance = tMin;
            normal[axis] = sign;
            return true;
        }

        static bool Overlap(Bounds a, Bounds b)
        {
            Vector3 aMin = a.min, aMax = a.max, bMin = b.min, bMax = b.max;
            for (int i = 0; i < 3; i++)
            {
                if (aMin[i] >= bMax[i] - k_Skin || bMin[i] >= aMax[i] - k_Skin)
                    return false;
            }
            return true;
        }

        // ---- messages ----

        // Called once a frame by the engine loop, after FixedUpdate: OnTrigger*/OnCollision* for every
        // pair of colliders whose bounds overlap, where one side has a Rigidbody (for collisions, a
        // non-kinematic one, as in the engine's collision matrix).
        internal static void Step()
        {
            List<Collider> live = LiveColliders();
            int n = live.Count;
            var bodies = new Rigidbody[n];
            var boxes = new Bounds[n];
            for (int i = 0; i < n; i++)
            {
                bodies[i] = live[i].attachedRigidbody;
                boxes[i] = live[i].WorldBounds();
            }

            var now = new Dictionary<(int, int), Contact>();
            for (int i = 0; i < n; i++)
            {
                if (bodies[i] == null)
                    continue;
                for (int j = 0; j < n; j++)
                {
                    if (j == i || (bodies[j] != null && j < i))
                        continue;
                    if (ReferenceEquals(bodies[i], bodies[j]))
                        continue; // two colliders of one body
                    bool trigger = live[i].isTrigger || live[j].isTrigger;
                    if (!trigger && bodies[i].isKinematic && (bodies[j] == null || bodies[j].isKinematic))
                        continue;
                    if (!Overlap(boxes[i], boxes[j]))
                        continue;
                    Collider a = live[i], b = live[j];
                    Rigidbody ra = bodies[i], rb = bodies[j];
                    if (a.GetInstanceID() > b.GetInstanceID())
                    {
                        (a, b) = (b, a);
                        (ra, rb) = (rb, ra);
                    }
                    now[(a.GetInstanceID(), b.GetInstanceID())] = new Contact { A = a, B = b, BodyA = ra, BodyB = rb, Trigger = trigger };
                }
            }

            var exits = new List<Contact>();
            var enters = new List<Contact>();
            var stays = new List<Contact>();
            foreach (var pair in s_Contacts)
            {
                Contact current;
                if (!now.TryGetValue(pair.Key, out current) || current.Trigger != pair.Value.Trigger)
                    exits.Add(pair.Value);
            }
            foreach (var pair in now)
            {
                Contact before;
                if (s_Contacts.TryGetValue(pair.Key, out before) && before.Trigger == pair.Value.Trigger)
                    stays.Add(pair.Value);
                else
                    enters.Add(pair.Value);
            }
            s_Contacts.Clear();
            foreach (var pair in now)
                s_Contacts.Add(pair.Key, pair.Value);

            foreach (Contact c in exits)
                Send(c, c.Trigger ? "OnTriggerExit" : "OnCollisionExit");
            foreach (Contact c in enters)
                Send(c, c.Trigger ? "OnTriggerEnter" : "OnCollisionEnter");
            foreach (Contact c in stays)
                Send(c, c.Trigger ? "OnTriggerStay" : "OnCollisionStay");
        }

        static void Send(Contact c, string message)
        {
            Send(c.A, c.BodyA, c.B, c.BodyB, c.Trigger, message);
            Send(c.B, c.BodyB, c.A, c.BodyA, c.Trigger, message);
        }

        // To every MonoBehaviour (enabled or not, as in the engine) of the collider's object and of its
        // Rigidbody's object when that is a parent.
        static void Send(Collider self, Rigidbody selfBody, Collider other, Rigidbody otherBody, bool trigger, string message)
        {
            GameObject first = self.gameObject;
            GameObject second = selfBody != null && !ReferenceEquals(selfBody.gameObject, first) ? selfBody.gameObject : null;
            object[] args = { trigger ? (object)other : new Collision(other, otherBody) };
            SendTo(first, message, args);
            if (second != null)
                SendTo(second, message, args);
        }

        static void SendTo(GameObject go, string message, object[] args)
        {
            if (go == null || !go.activeInHierarchy)
                return;
            foreach (Component comp in go.m_Components.ToArray())
            {
                if (comp is MonoBehaviour mb && !mb.m_Destroyed)
                    mb.CallMessage(message, args);
            }
        }
    }
}
