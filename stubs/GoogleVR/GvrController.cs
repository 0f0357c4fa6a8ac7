// Stand-in for the Google VR SDK's GvrController (the Daydream controller, a device): plain state
// that the host sets each frame and the game reads. Written for the headless build from the game's
// calls.
using UnityEngine;

public enum GvrConnectionState
{
    Disconnected,
    Connected
}

public static class GvrController
{
    public static GvrConnectionState State { get; set; } = GvrConnectionState.Disconnected;
    /// <summary>
    /// The controller's rotation in world space.
    /// </summary>
    public static Quaternion Orientation { get; set; } = Quaternion.identity;
    static bool touching;
    /// <summary>
    /// True while a finger is on the touchpad; a disconnected controller reports no touch.
    /// </summary>
    public static bool IsTouching
    {
        get { return touching && State == GvrConnectionState.Connected; }
        set { touching = value; }
    }
    /// <summary>
    /// Finger position on the touchpad, 0..1 on each axis, (0, 0) at the top left.
    /// </summary>
    public static Vector2 TouchPos { get; set; }
    /// <summary>
    /// True while the click button is held.
    /// </summary>
    public static bool ClickButton { get; set; }
    /// <summary>
    /// True for the one frame in which the click button is released; the host clears it.
    /// </summary>
    public static bool ClickButtonUp { get; set; }
    /// <summary>
    /// True for the one frame in which the app button is released; the host clears it.
    /// </summary>
    public static bool AppButtonUp { get; set; }
}
