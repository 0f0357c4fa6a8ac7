using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.VR;

public enum EOControlScheme { NONE, DAYDREAM, GearVR };

/// <summary>
/// Tells which control scheme is in use: DAYDREAM while the controller is connected, else GearVR on an
/// Oculus headset, else NONE (gaze only).
/// </summary>
public class PlatformDetector : MonoBehaviour
{
    private static PlatformDetector m_Instance;
    public static PlatformDetector Instance
    {
        get
        {
            if (m_Instance != null)
            {
                return m_Instance;
            }
            else
            {
                m_Instance = FindObjectOfType<PlatformDetector>();
                return m_Instance;
            }
        }
    }

    public EOControlScheme currentControlScheme;
    public bool isDemoScene;

    void Awake()
    {
        m_Instance = this;
        isDemoScene = SceneManager.GetActiveScene().name.ToLower().Contains("demo");
        CheckCurrentPlatform();
    }

    public void CheckCurrentPlatform()
    {
        if (GvrController.State == GvrConnectionState.Connected)
        {
            currentControlScheme = EOControlScheme.DAYDREAM;
        }
        else
        {
            currentControlScheme = VRSettings.loadedDeviceName == "Oculus" ? EOControlScheme.GearVR : EOControlScheme.NONE;
        }
    }

    public void DemoRotateOculusIcon()
    {
        // Turns the home icon to face the player after a teleport.
        OculusHomeInteractiveObject OculusIcon = FindObjectOfType<OculusHomeInteractiveObject>();
        if (OculusIcon != null)
        {
            Vector3 PlayerPosition = Camera.main.transform.position;
            OculusIcon.transform.LookAt(new Vector3(PlayerPosition.x, OculusIcon.transform.position.y, PlayerPosition.z));
        }
    }
}
