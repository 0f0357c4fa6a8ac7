/*
 * Sets the sibling AudioSource's volume once on Awake, from the saved music or noise level chosen
 * by AudioSourceType. An object without an AudioSource is left alone.
 */
using UnityEngine;

public class AudioSourceAutoVolume : MonoBehaviour
{
    public ESoundType AudioSourceType;
    // Use this for initialization
    void Awake()
    {
        AudioSource source = GetComponent<AudioSource>();
        if (source != null)
        {
            if (AudioSourceType == ESoundType.MUSIC)
            {
                source.volume = SavingSystemStaticLibrary.CheckMusicVolumeSaveData();
            }
            else if (AudioSourceType == ESoundType.NOISE)
            {
                source.volume = SavingSystemStaticLibrary.CheckNoiseVolumeSaveData();
            }
        }
    }
}
