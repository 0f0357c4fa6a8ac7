/*
 * Recentres head tracking whenever the application pauses or resumes, because OnApplicationPause
 * fires in both cases and pauseStatus is not checked.
 */
using UnityEngine;
using UnityEngine.VR;

namespace VRStandardAssets
{
    namespace Utils
    {
        // This script is used to allow the player to re-centre
        // their head/the camera, if the tracking gets out of sync.
        public class VRTrackingReset : MonoBehaviour
        {      
            private void OnApplicationPause(bool pauseStatus)
            {
                InputTracking.Recenter();
            }
        }
    }
}
