// Stand-in for UnityEngine.VR.VRSettings (the engine's VR layer switch): a holder for the flag the
// game sets and the headset's name. Written for the headless build from the game's calls.
namespace UnityEngine.VR
{
    public static class VRSettings
    {
        public static bool enabled { get; set; }

        // The headset the VR layer runs on ("daydream", or "Oculus" for a GearVR); the host's --device option sets it.
        public static string loadedDeviceName { get; set; } = "daydream";
    }
}
