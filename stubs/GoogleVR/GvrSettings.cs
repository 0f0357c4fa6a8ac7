// Stand-in for the Google VR SDK's GvrSettings (the user's device settings): the handedness only,
// which the host may set. Written for the headless build from the game's calls.
public static class GvrSettings
{
    public enum UserPrefsHandedness
    {
        Right,
        Left
    }

    public static UserPrefsHandedness Handedness { get; set; } = UserPrefsHandedness.Right;
}
