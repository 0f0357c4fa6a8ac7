// Stand-in for UnityEngine.VR.VRSettings (the engine's VR layer switch): a holder for the flag the
// game sets. Written for the headless build from the game's calls.
namespace UnityEngine.VR
{
    public static class VRSettings
    {
        public static bool enabled { get; set; }
    }
}
