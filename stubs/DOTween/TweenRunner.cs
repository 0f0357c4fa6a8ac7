// Stand-in for DOTween (DG.Tweening): the driver that runs one DORotate tween. It advances in
// Update with Time.deltaTime and removes itself when the tween is done. Written for the headless
// build from the game's calls.
using UnityEngine;

namespace DG.Tweening
{
    internal class TweenRunner : MonoBehaviour
    {
        private Transform m_Target;
        private Vector3 m_Euler;
        private float m_Duration;
        private RotateMode m_Mode;
        private Quaternion m_StartRotation;
        private float m_Elapsed;
        // Share of the euler rotation already applied (WorldAxisAdd).
        private float m_Applied;

        public void Begin(Transform target, Vector3 euler, float duration, RotateMode mode)
        {
            m_Target = target;
            m_Euler = euler;
            m_Duration = duration;
            m_Mode = mode;
            m_StartRotation = target.rotation;
            m_Elapsed = 0f;
            m_Applied = 0f;
            if (duration <= 0f)
            {
                Step(1f);
                Destroy(this);
            }
        }

        private void Update()
        {
            if (m_Target == null)
            {
                Destroy(this);
                return;
            }
            m_Elapsed += Time.deltaTime;
            float share = Mathf.Clamp01(m_Elapsed / m_Duration);
            Step(share);
            if (share >= 1f)
            {
                Destroy(this);
            }
        }

        private void Step(float share)
        {
            if (m_Mode == RotateMode.WorldAxisAdd)
            {
                // Applies only this frame's part in world axes, so other turns of the transform
                // made meanwhile are kept; the parts multiply up to Quaternion.Euler(m_Euler).
                Quaternion done = Quaternion.Euler(m_Euler * m_Applied);
                Quaternion now = Quaternion.Euler(m_Euler * share);
                m_Target.rotation = now * Quaternion.Inverse(done) * m_Target.rotation;
                m_Applied = share;
            }
            else
            {
                m_Target.rotation = Quaternion.Slerp(m_StartRotation, Quaternion.Euler(m_Euler), share);
            }
        }
    }
}
