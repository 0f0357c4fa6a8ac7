/*
 * Wraps PlayerPrefs with one key per setting or flag, and each getter returns a default when its
 * key is absent. Flags are stored as int 1 or 0, and reading one gives true only for 1. Volumes
 * are floats that default to 1. The reached level only grows, because SetReachedLevelIndex
 * compares against CheckReachedLevelIndex before writing, until ClearAllSavedData wipes every
 * PlayerPrefs key, including any written elsewhere. Artifact piece keys all come from
 * GetArtifactPieceSaveName, so the setter and both checks agree on a name.
 */
using UnityEngine;

/// <summary>
/// Reads and writes the saved game data. A collected artifact piece is saved as a key; a piece not collected has no key.
/// </summary>
public static class SavingSystemStaticLibrary
{
    // Keeps the highest level reached, so replaying an earlier level locks none.
    public static void SetReachedLevelIndex(int LevelIndex)
    {
        // Only a higher index is written: with 5 stored, 3 leaves 5, 7 stores 7, and 5 again
        // writes nothing.
        if (LevelIndex > CheckReachedLevelIndex())
            PlayerPrefs.SetInt("ReachedLevelIndex", LevelIndex);
    }

    public static int CheckReachedLevelIndex()
    {
        // Level 1 is reached from the start.
        return PlayerPrefs.GetInt("ReachedLevelIndex", 1);
    }

    public static void SetFirstLaunchPerformed(bool IsPerformed)
    {
        PlayerPrefs.SetInt("FirstLaunchPerformed", IsPerformed ? 1 : 0);
    }

    public static void SetFirstLevelFinished(bool IsFinished)
    {
        PlayerPrefs.SetInt("FirstLevelFinished", IsFinished ? 1 : 0);
    }

    public static bool IsFirstLevelFinished()
    {
        return PlayerPrefs.GetInt("FirstLevelFinished", 0) == 1;
    }

    public static void SetIntro0Finshed(bool IsFinished)
    {
        PlayerPrefs.SetInt("Intro0Finished", IsFinished ? 1 : 0);
    }

    public static bool IsIntro0Finshed()
    {
        return PlayerPrefs.GetInt("Intro0Finished", 0) == 1;
    }

    public static void SetIntro1Finshed(bool IsFinished)
    {
        PlayerPrefs.SetInt("Intro1Finished", IsFinished ? 1 : 0);
    }

    public static bool IsIntro1Finshed()
    {
        return PlayerPrefs.GetInt("Intro1Finished", 0) == 1;
    }

    public static void SetStorySceneFinished(bool IsFinished)
    {
        PlayerPrefs.SetInt("StorySceneFinished", IsFinished ? 1 : 0);
    }

    public static bool IsStorySceneFinished()
    {
        return PlayerPrefs.GetInt("StorySceneFinished", 0) == 1;
    }

    public static void SetMusicVolumeSaveData(float Volume)
    {
        PlayerPrefs.SetFloat("MusicVolume", Volume);
    }

    public static float CheckMusicVolumeSaveData()
    {
        return PlayerPrefs.GetFloat("MusicVolume", 1.0f);
    }

    public static void SetNoiseVolumeSaveData(float Volume)
    {
        PlayerPrefs.SetFloat("NoiseVolume", Volume);
    }

    public static float CheckNoiseVolumeSaveData()
    {
        return PlayerPrefs.GetFloat("NoiseVolume", 1.0f);
    }

    public static void ToggleArtifactsRotationTutorial(bool CanShow)
    {
        PlayerPrefs.SetInt("ArtifactsRotationTutorial", CanShow ? 1 : 0);
    }

    public static bool CanShowArtifactsRotationTutorial()
    {
        // Unlike the other flags, this one defaults to 1, so the tutorial shows until it is turned
        // off.
        return PlayerPrefs.GetInt("ArtifactsRotationTutorial", 1) == 1;
    }

    public static string GetArtifactPieceSaveName(EArtifactType ArtifactType, EArtifactPieceType PieceType)
    {
        // The enum member names form the key, so ELEPHANT and PIECE_02 give
        // Artifact_ELEPHANT_PIECE_02, the same string FArtifactPieceInfo.ToString returns.
        return "Artifact_" + ArtifactType.ToString() + "_" + PieceType.ToString();
    }

    public static void SetArtifactPieceColleted(EArtifactType ArtifactType, EArtifactPieceType PieceType, bool IsCollected)
    {
        if (IsCollected)
        {
            PlayerPrefs.SetInt(GetArtifactPieceSaveName(ArtifactType, PieceType), 1);
        }
        else
        {
            // The key is deleted rather than set to 0, because IsArtifactPieceColleted checks only
            // that the key exists, and a stored 0 would read as collected.
            PlayerPrefs.DeleteKey(GetArtifactPieceSaveName(ArtifactType, PieceType));
        }
    }

    public static bool IsArtifactPieceColleted(EArtifactType ArtifactType, EArtifactPieceType PieceType)
    {
        return PlayerPrefs.HasKey(GetArtifactPieceSaveName(ArtifactType, PieceType));
    }

    public static bool IsArtifactPieceColleted(FArtifactPieceInfo PieceInfo)
    {
        // The piece's LevelIndex plays no part in the check.
        return IsArtifactPieceColleted(PieceInfo.ArtifactType, PieceInfo.ArtifactPieceType);
    }

    public static void ClearAllSavedData()
    {
        // This also resets the volumes, the tutorial flag and the reached level, which then read
        // their defaults again.
        PlayerPrefs.DeleteAll();
    }
}
