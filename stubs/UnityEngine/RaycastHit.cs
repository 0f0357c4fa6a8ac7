// Stand-in for the Unity engine's RaycastHit and Collision: what a ray, a sweep or a contact reports.
namespace UnityEngine
{
    public struct RaycastHit
    {
        internal Collider m_Collider;

        public Vector3 point;
        public Vector3 normal;
        public float distance;

        public Collider collider
        {
            get { return m_Collider; }
        }
    }

    // The other side of a contact, as passed to OnCollisionEnter/Stay/Exit.
    public class Collision
    {
        readonly Collider m_Collider;
        readonly Rigidbody m_Body;

        internal Collision(Collider other, Rigidbody body)
        {
            m_Collider = other;
            m_Body = body;
        }

        // The Rigidbody's object when the other collider has one, else the collider's, as in the engine.
        public GameObject gameObject
        {
            get { return m_Body != null ? m_Body.gameObject : m_Collider.gameObject; }
        }
    }
}
