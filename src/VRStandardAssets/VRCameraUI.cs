/*
 * Forces the reticle canvas on at startup and raises it above every other canvas, so the aiming
 * marker is never hidden behind scene UI.
 */
using UnityEngine;

namespace VRStandardAssets
{
    namespace Utils
    {
        // This script simply controls the layering of the UI and other in-game visual elements.
        public class VRCameraUI : MonoBehaviour
        {
            [SerializeField] private Canvas m_Canvas;               // This is used to ensure the VR reticle appears in front of all other in-game elements.


            private void Awake()
            {
                // Enable the reticle and force a UI update.
                m_Canvas.enabled = true;
                // 32767 is the largest signed 16-bit value, which is the top of the canvas sorting
                // range, so nothing can be ordered above it.
                m_Canvas.sortingOrder = 32767;
                Canvas.ForceUpdateCanvases();
            }
        }
    }
}
