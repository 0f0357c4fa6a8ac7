// Stand-in for VRStandardAssets.Utils.VRInput (Unity VR Samples): turns the mouse button (which the
// host presses for the headset's button) into button events. Written for the headless build from
// the game's calls.
using System;
using UnityEngine;

namespace VRStandardAssets.Utils
{
    public class VRInput : MonoBehaviour
    {
        public event Action OnClick;
        public event Action OnDoubleClick;
        public event Action OnUp;
        public event Action OnDown;

        /// <summary>
        /// Seconds within which a second click also counts as a double click.
        /// </summary>
        public float DoubleClickTime = 0.3f;

        // Game time of the last click that did not complete a double click.
        private float m_LastClickTime = float.NegativeInfinity;

        private void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                if (OnDown != null)
                    OnDown();
            }

            if (Input.GetMouseButtonUp(0))
            {
                if (OnUp != null)
                    OnUp();

                // Every release is a click; one soon after the last click is a double click too.
                if (OnClick != null)
                    OnClick();

                if (Time.time - m_LastClickTime < DoubleClickTime)
                {
                    if (OnDoubleClick != null)
                        OnDoubleClick();
                    m_LastClickTime = float.NegativeInfinity;
                }
                else
                {
                    m_LastClickTime = Time.time;
                }
            }
        }
    }
}
