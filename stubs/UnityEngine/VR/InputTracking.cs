// Stand-in for UnityEngine.VR.InputTracking (head tracking): Recenter only counts its calls, so
// the host and tests can see that it was asked for. Written for the headless build from the game's
// calls.
namespace UnityEngine.VR
{
    public static class InputTracking
    {
        /// <summary>
        /// How many times Recenter was called.
        /// </summary>
        public static int RecenterCount { get; set; }

        public static void Recenter()
        {
            RecenterCount++;
        }
    }
}
