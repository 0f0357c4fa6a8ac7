/*
 * Data holders for the sound manager: serializable clip sets filled in the inspector, and the enum
 * AudioSourceAutoVolume uses to choose a saved volume.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public enum ESoundType { NOISE, MUSIC };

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

    /// <summary>
    /// MapIndex is one-based, so map 1 reads Maps[0]. Null is returned for a missing or empty array
    /// and for any index outside 1..Maps.Length, such as MapIndex 0 or Maps.Length + 1.
    /// </summary>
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
public struct FUISoundEffects
{
    public AudioClip ButtonClick;
    public AudioClip ButtonHover;
    public AudioClip ButtonError;
}

[Serializable]
public struct FGameplaySoundEffects
{
    public AudioClip Teleport;
    public AudioClip Door;
    public AudioClip WoodDoor;
    public AudioClip DoorOpen;
    public AudioClip DoorSource;
    public AudioClip EndDoorOpen;
    public AudioClip BeginLineSfx;
    public AudioClip LoopLine;
    public AudioClip EndLine;
    public AudioClip TurnLine;
    public AudioClip BeginSnapStone;
    public AudioClip BeginMoveRock;
    public AudioClip DefaultRockLoop;
    public AudioClip FallingRock13;
    public AudioClip MagnetBlock;
    public AudioClip MagneticSoundLoop;
    public AudioClip PlayerDead;
    public AudioClip SwitcherSfx;
    public AudioClip EnemyAttack;
    public AudioClip Collect;
    public AudioClip ArtifactCollect;
}

[Serializable]
public struct FGonGonHUHU
{
    public List<AudioClip> ClipGonGon;
}

[Serializable]
public class GameSoundStaticLibrary
{
}
#endregion
