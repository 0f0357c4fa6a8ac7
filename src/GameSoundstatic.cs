using System;
using UnityEngine;

#region UI
[Serializable]
public struct FGameSoundTracks
{
    public AudioClip Logo;
    public AudioClip MainMenu;
    public AudioClip Story;
    public AudioClip Intro0;
    public AudioClip Intro1;
    public AudioClip[] Maps;

    public AudioClip GetMapSoundTrack(int MapIndex)
    {
        int MapArrayIndex = MapIndex - 1;
        if (Maps == null || Maps.Length <= 0 || MapArrayIndex < 0 || MapArrayIndex > Maps.Length - 1)
        {
            return null;
        }

        return Maps[MapArrayIndex];
    }

}

[Serializable]
public class GameSoundStaticLibrary
{
}
#endregion
