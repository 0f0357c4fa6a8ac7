using UnityEngine;
using UnityEngine.UI;

public class VRDebug : MonoBehaviour
{
    private Text FpsText;
    private static Text DebugText;
    private Text gearRemoteTxt;
    public bool EnableDebug = true;
    private float updateInterval = 0.5f;
    private float timeLeft;
    private float accum;
    private int frames;

    private void Start()
    {
        Application.targetFrameRate = 60;
        FpsText = transform.FindChild("FPS_Text").GetComponent<Text>();
        DebugText = transform.FindChild("Debug_Text").GetComponent<Text>();
        gearRemoteTxt = transform.FindChild("GearController").GetComponent<Text>();
        if (!EnableDebug)
        {
            gameObject.SetActive(false);
        }
    }

    private void Update()
    {
        UpdateFPS();

        DebugText.text = Camera.main.nearClipPlane.ToString();
        if (GvrController.State == GvrConnectionState.Connected)
        {
            var orientation = GvrController.Orientation;

            gearRemoteTxt.text = "Swipe is: " + InputsManager.Instance.CurrentSwipeDirection.x + " , " +
                                 InputsManager.Instance.CurrentSwipeDirection.y;
            gearRemoteTxt.text += "\n" + Camera.main.nearClipPlane.ToString();
        }
        else
        {
            gearRemoteTxt.text = "None";
        }
    }

    private void UpdateFPS()
    {
        if (DebugText)
        {
        }

        // if FpsText is not set, there's nothing to do
        if (FpsText == null)
            return;

        // This code is executed every frame to update the FPS data
        // if an update interval period has passed, the text is updated and the data reset

        // deltaTime variable used to calculate fps
        // http://answers.unity3d.com/questions/40162/how-to-find-the-frame-rate-in-a-u3d-scene.html
        timeLeft -= Time.unscaledDeltaTime;
        accum += Time.unscaledDeltaTime;
        ++frames;
        if (timeLeft <= 0.0)
        {
            var fps = frames/accum;
            FpsText.text = string.Format("FPS: {0:F2}", fps);
            timeLeft += updateInterval;
            accum = 0.0f;
            frames = 0;
        }
    }

    public static void DebugString(string text)
    {
        if (DebugText != null)
        {
            DebugText.text = text;
        }
    }
}
