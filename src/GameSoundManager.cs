/*
 * Central audio hub that other code reaches through the static Instance. On Awake it applies the
 * saved music level to the 2D soundtrack source and picks a track for the current scene. Demo
 * scenes use their build index; other scenes match the logo, story, menu or intro scenes, or a
 * level index, through ScenesStaticLibrary. UI and gameplay clips play as one-shots at the noise
 * level from GetCurrentNoiseVolume. They play either on the shared 2D one-shot source or on a
 * source the caller passes in. A later volume change reaches the soundtrack only through
 * UpdateSoundTrackAudioSourceVolume.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameSoundManager : MonoBehaviour
{
    private static GameSoundManager m_Instance;
    /// <summary>
    /// Returns the cached instance, or else searches the scene and caches what it finds. The result
    /// is null when no active GameSoundManager exists.
    /// </summary>
    public static GameSoundManager Instance
    {
        get
        {
            if (m_Instance != null)
            {
                return m_Instance;
            }
            else
            {
                m_Instance = FindObjectOfType<GameSoundManager>();
                return m_Instance;
            }
        }
    }

    public AudioSource DefaultAudioSource;
    public AudioSource SoundTrackAudioSource2D;
    public AudioSource OneShotAudioSource2D;
    public FGonGonHUHU gongonSounds;
    public FUISoundEffects UISounds;
    public FGameSoundTracks SoundTracks;
    public FGameplaySoundEffects GamePlaySFX;
    public float MaxVolumeMusic = 1.0f;
    public float MaxVolumeSFX = 1.0f;

    void Awake()
    {
        // Assigning here makes this object the instance even if the getter had cached another one
        // earlier.
        m_Instance = this;
        InitializeSoundTrackVolume();
        PlaySoundTrackMusic();
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    private void PlaySoundTrackMusic()
    {
        int SceneIndex = ScenesStaticLibrary.CurrentSceneIndex;
        AudioClip Clip = null;
        // Demo scenes bypass CurrentSceneIndex and add one to the build index, so build indices 0
        // to 3 request map tracks 1 to 4. For example, build index 0 becomes 1, and
        // GetMapSoundTrack returns Maps[0]. Other demo build indices play nothing.
        if (SceneManager.GetActiveScene().name.ToLower().Contains("demo"))
        {
            SceneIndex = SceneManager.GetActiveScene().buildIndex;
            if (SceneIndex >= 0 && SceneIndex <= 3)
            {
                SceneIndex++;
                Clip = SoundTracks.GetMapSoundTrack(SceneIndex);
                if (Clip != null)
                {
                    SoundTrackAudioSource2D.clip = Clip;
                    SoundTrackAudioSource2D.Play();
                }
            }
            return;
        }

        if (SceneIndex == ScenesStaticLibrary.LogoScene.Index)
        {
            Clip = SoundTracks.Logo;
        }
        else if (SceneIndex == ScenesStaticLibrary.StoryScene.Index)
        {
            Debug.Log("Story Played");
            Clip = SoundTracks.Story;
        }
        else if (SceneIndex == ScenesStaticLibrary.MainMenuScene.Index)
        {
            Clip = SoundTracks.MainMenu;
        }
        else if (SceneIndex == ScenesStaticLibrary.IntroScene0.Index)
        {
            Clip = SoundTracks.Intro0;
        }
        else if (SceneIndex == ScenesStaticLibrary.IntroScene1.Index)
        {
            Clip = SoundTracks.Intro1;
        }
        else if (SceneIndex >= 1 && SceneIndex <= 22)
        {
            // Level indices 1 to 22 are translated through matchingIndexWithBuildIndex. A
            // translated value of 14 or 22 stops the soundtrack; any other value selects that map
            // track.
            if (ScenesStaticLibrary.matchingIndexWithBuildIndex[SceneIndex] == 14)
            {
                SoundTrackAudioSource2D.Stop();
                return;
            }
            else if (ScenesStaticLibrary.matchingIndexWithBuildIndex[SceneIndex] == 22)
            {
                SoundTrackAudioSource2D.Stop();
                return;
            }
            Clip = SoundTracks.GetMapSoundTrack(ScenesStaticLibrary.matchingIndexWithBuildIndex[SceneIndex]);
        }

        // When no clip matches, the source is neither changed nor started.
        if (Clip != null)
        {
            SoundTrackAudioSource2D.clip = Clip;
            SoundTrackAudioSource2D.Play();
        }
    }

    public void StopSoundTrackMusic()
    {
        SoundTrackAudioSource2D.Stop();
    }

    public void PlayUIButtonClick()
    {
        // The squared noise level is passed as the one-shot scale. It multiplies
        // OneShotAudioSource2D.volume, which PlaySFX overwrites whenever a gameplay clip plays on
        // that source.
        OneShotAudioSource2D.PlayOneShot(UISounds.ButtonClick, GetCurrentNoiseVolume(MaxVolumeSFX, true));
    }

    public void PlayUIButtonOver()
    {
        OneShotAudioSource2D.PlayOneShot(UISounds.ButtonHover, GetCurrentNoiseVolume(MaxVolumeSFX, true));
    }

    internal void UpdateSoundTrackAudioSourceVolume()
    {
        InitializeSoundTrackVolume();
    }

    public void PlayErrorSound()
    {
        OneShotAudioSource2D.PlayOneShot(UISounds.ButtonError, GetCurrentNoiseVolume(MaxVolumeSFX, true));
    }

    /// <summary>
    /// Maps the saved noise level linearly onto 0..MaxNoiseVolume and optionally squares it. For
    /// example, a saved 0.5 with a max of 1 gives 0.5, or 0.25 with UseSquare.
    /// </summary>
    public float GetCurrentNoiseVolume(float MaxNoiseVolume, bool UseSquare = false)
    {
        return Mathf.Pow(Mathf.Lerp(0, MaxNoiseVolume, SavingSystemStaticLibrary.CheckNoiseVolumeSaveData()), UseSquare ? 2 : 1);
    }

    /// <summary>
    /// Same curve for the music level, then scaled by a fixed 0.761. A saved 0.5 with a max of 1
    /// and no squaring gives 0.5 * 0.761 = 0.3805.
    /// </summary>
    public float GetCurrentMusicVolume(float MaxMusicVolume, bool UseSquare = false)
    {
        return Mathf.Pow(Mathf.Lerp(0, MaxMusicVolume, SavingSystemStaticLibrary.CheckMusicVolumeSaveData()), UseSquare ? 2 : 1) * 0.761f;
    }

    public void InitializeSoundTrackVolume()
    {
        // The soundtrack uses the linear curve, unlike the squared curve used for sound effects.
        SoundTrackAudioSource2D.volume = GetCurrentMusicVolume(MaxVolumeMusic);
    }

    #region Geter for in game
    /// <summary>
    /// Sets the source volume to the squared noise level, then plays Clip as a one-shot. With
    /// StopLastClip, the source is stopped first, which also cuts earlier one-shots. Without it,
    /// the source's own assigned clip is started with Play after the one-shot.
    /// </summary>
    public void PlaySFX(AudioClip Clip, AudioSource Source, bool StopLastClip = true)
    {
        Source.volume = GetCurrentNoiseVolume(MaxVolumeSFX, true);
        if (StopLastClip)
        {
            Source.Stop();
        }
        Source.PlayOneShot(Clip);
        if (!StopLastClip)
        {
            Source.Play();
        }
    }

    /// <summary>
    /// Each wrapper below plays one GamePlaySFX clip on a caller-supplied source, with the stop
    /// behaviour of PlaySFX.
    /// </summary>
    public void PlayTeleportSFX(AudioSource Source, bool StopLastClip = true)
    {
        PlaySFX(GamePlaySFX.Teleport, Source, StopLastClip);
    }

    public void PlayDoorSFX(AudioSource Source, bool StopLastClip = true)
    {
        PlaySFX(GamePlaySFX.Door, Source, StopLastClip);
    }
    public void PlayDoorWoodSFX(AudioSource Source, bool StopLastClip = true)
    {
        PlaySFX(GamePlaySFX.WoodDoor, Source, StopLastClip);
    }

    public void PlayBeginLineSFX(AudioSource Source, bool StopLastClip = true)
    {
        PlaySFX(GamePlaySFX.BeginLineSfx, Source, StopLastClip);
    }

    public void PlayBeginSnapStoneSFX(AudioSource Source, bool StopLastClip = true)
    {
        PlaySFX(GamePlaySFX.BeginSnapStone, Source, StopLastClip);
    }

    public void PlayBeginMoveRockSFX(AudioSource Source, bool StopLastClip = true)
    {
        PlaySFX(GamePlaySFX.BeginMoveRock, Source, StopLastClip);
    }

    public void PlayDoorOpenSFX(AudioSource Source, bool StopLastClip = true)
    {
        PlaySFX(GamePlaySFX.DoorOpen, Source, StopLastClip);
    }

    public void PlayDoorSourceSFX(AudioSource Source, bool StopLastClip = true)
    {
        PlaySFX(GamePlaySFX.DoorSource, Source, StopLastClip);
    }

    public void PlayEndDoorOpenSFX(AudioSource Source, bool StopLastClip = true)
    {
        PlaySFX(GamePlaySFX.EndDoorOpen, Source, StopLastClip);
    }

    public void PlayEndLineSFX(AudioSource Source, bool StopLastClip = true)
    {
        PlaySFX(GamePlaySFX.EndLine, Source, StopLastClip);
    }

    public void PlayLoopLineSFX(AudioSource Source, bool StopLastClip = true)
    {
        PlaySFX(GamePlaySFX.LoopLine, Source, StopLastClip);
    }

    public void PlayTurnLineSFX(AudioSource Source, bool StopLastClip = true)
    {
        PlaySFX(GamePlaySFX.TurnLine, Source, StopLastClip);
    }    

    /// <summary>
    /// The parameterless gameplay sounds share OneShotAudioSource2D and stop whatever it is playing
    /// first, including UI one-shots.
    /// </summary>
    public void PlayDeathSFX()
    {
        PlaySFX(GamePlaySFX.PlayerDead, OneShotAudioSource2D, true);
    }

    public void PlaySwitcherSFX()
    {
        PlaySFX(GamePlaySFX.SwitcherSfx, OneShotAudioSource2D, true);
    }

    public void PlayEnnemiAttackSound()
    {
        PlaySFX(GamePlaySFX.EnemyAttack, OneShotAudioSource2D, true);
    }

    public void PlayCollectSFX()
    {
        PlaySFX(GamePlaySFX.Collect, OneShotAudioSource2D, true);
    }

    public void PlayArtifactCollectSFX()
    {
        PlaySFX(GamePlaySFX.ArtifactCollect, OneShotAudioSource2D, true);
    }
    #endregion
}
