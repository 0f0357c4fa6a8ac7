// Stand-in for the Google VR SDK's GvrDaydreamApi (the Daydream system service): it can be
// created, and asking for VR home is only reported. Written for the headless build from the game's
// calls.
using UnityEngine;

public static class GvrDaydreamApi
{
    public static bool IsCreated { get; private set; }

    public static void Create()
    {
        IsCreated = true;
    }

    public static void LaunchVrHome()
    {
        Debug.Log("GvrDaydreamApi: VR home was asked for");
    }
}
