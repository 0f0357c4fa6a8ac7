/*
 * Keeps one device manager alive across scene loads and switches the VR layer on at startup. The
 * first instance to wake becomes the shared instance and survives loads. Any later copy destroys
 * its own object.
 */
using UnityEngine;
using UnityEngine.VR;

namespace VRStandardAssets
{
    namespace Utils
    {
        // This class is used to externalize platform dependent operations in order to provide
        // a consistent experience on mobile, desktop and console.
        public class VRDeviceManager : MonoBehaviour
        {
            [SerializeField] private float m_RenderScale = 1.4f;

            private static VRDeviceManager s_Instance;                  // Singleton instance.

            // Singleton accessor.
            public static VRDeviceManager Instance
            {
                get
                {
                    // Finds an instance already placed in the scene when Instance is read before
                    // any Awake has run.
                    if (s_Instance == null)
                    {
                        s_Instance = FindObjectOfType (typeof (VRDeviceManager)) as VRDeviceManager;
                        DontDestroyOnLoad (s_Instance.gameObject);
                    }

                    return s_Instance;
                }
            }

            private void Awake()
            {

                // This is a singleton class.
                if (s_Instance == null)
                {
                    s_Instance = this;
                    // Also do not destroy this object when we load a new scene so do not actually need to manager instance.
                    DontDestroyOnLoad (this);
                }
                else if (this != s_Instance)
                {
                    // Destroy takes effect at the end of the frame, so SetupVR below still runs
                    // for the duplicate before it disappears.
                    Destroy (gameObject);
                }
                

                SetupVR();
            }
            

            private void SetupVR()
            {
                //On PC we make sure that the VR layer is enabled.
                VRSettings.enabled = true;
            }
        }
    }
}
