/*
 * Shows the frame rate of the latest frame alone, with no smoothing, on the attached Text
 * component, and asks for a 120 frame target at start.
 */
using UnityEngine;
using UnityEngine.UI;
namespace VRStandardAssets
{
    namespace Utils
    {
        // This script simply calculates and displays a FPS counter
        // onto the attached UI Text component.
        public class VRFPSCounter : MonoBehaviour
        {
            private float m_DeltaTime = 0.0f;
            private Text m_Text;
            private const float k_SmoothingCoef = 0.1f;

            private void Start()
            {
                Application.targetFrameRate = 120;
                m_Text = GetComponent<Text>();
            }

            private void Update()
            {
				// Example: a deltaTime of 0.02 gives 50, shown as "50"; a deltaTime of 0.2 gives
				// 5, padded to "05".
				float fpsFrame = 1f / Time.deltaTime; 
				GetComponent<Text>().text = fpsFrame.ToString("00");
            }
        }
    }
}
