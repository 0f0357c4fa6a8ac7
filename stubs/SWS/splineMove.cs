// Stand-in for Simple Waypoint System (SWS): splineMove, which walks its transform along the
// waypoints of a PathManager. Written for the headless build from the game's calls: straight
// segments between the waypoints' world positions at speed units per second, one stop at the end.
using UnityEngine;

namespace SWS
{
    public class splineMove : MonoBehaviour
    {
        /// <summary>
        /// The path to follow.
        /// </summary>
        public PathManager pathContainer;
        /// <summary>
        /// Units per second.
        /// </summary>
        public float speed = 5f;
        /// <summary>
        /// Read by StartMove: true travels the waypoints from the last to the first.
        /// </summary>
        public bool reverse;
        /// <summary>
        /// True until StartMove and again once the end is reached (also while held there).
        /// </summary>
        public bool isNotMoving = true;
        /// <summary>
        /// Set before or inside the callback: the mover holds at the end until Resume, which sends
        /// it back along the path the other way.
        /// </summary>
        public bool ShouldPause;
        /// <summary>
        /// Called when the mover reaches the end of the path, after isNotMoving is set.
        /// </summary>
        public System.Action callback;

        // Direction of the current run (reverse as read by StartMove, flipped by Resume).
        private bool m_Backwards;
        // Index into the run's order of the waypoint being moved to.
        private int m_Next;
        // True while held at the end by ShouldPause.
        private bool m_Held;

        /// <summary>
        /// Starts a run along the path in the direction reverse gives, from where the transform
        /// stands to the first waypoint of the run and on through the others.
        /// </summary>
        public void StartMove()
        {
            if (pathContainer == null || pathContainer.waypoints == null || pathContainer.waypoints.Length == 0)
            {
                return;
            }
            m_Backwards = reverse;
            m_Next = 0;
            m_Held = false;
            isNotMoving = false;
        }

        /// <summary>
        /// Ends a hold at the path's end: the mover runs the path back the other way. Does nothing
        /// when the mover is not held.
        /// </summary>
        public void Resume()
        {
            if (!m_Held)
            {
                return;
            }
            ShouldPause = false;
            m_Held = false;
            m_Backwards = !m_Backwards;
            // The first waypoint of the new run is where the mover stands.
            m_Next = 1;
            isNotMoving = false;
        }

        private void Update()
        {
            if (isNotMoving)
            {
                return;
            }
            Transform[] points = pathContainer.waypoints;
            float step = speed * Time.deltaTime;
            while (m_Next < points.Length)
            {
                Vector3 target = points[m_Backwards ? points.Length - 1 - m_Next : m_Next].position;
                Vector3 toTarget = target - transform.position;
                float distance = toTarget.magnitude;
                if (distance > step)
                {
                    transform.position += toTarget * (step / distance);
                    return;
                }
                transform.position = target;
                step -= distance;
                m_Next++;
            }
            ReachEnd();
        }

        private void ReachEnd()
        {
            isNotMoving = true;
            if (callback != null)
            {
                callback();
            }
            // Checked after the callback, which may set it.
            if (ShouldPause && isNotMoving)
            {
                m_Held = true;
            }
        }
    }
}
