/*
 * Checks the game's static save, scene and platform libraries directly rather than through play.
 * Each test begins with Play.Start, so the save starts empty and static state is as at launch. The
 * save test depends on Play.Restart reusing the same prefs file, so values written in one run are
 * read back in the next. The scene test waits briefly after each OpenScene so the load has
 * happened before the active scene is read.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The rules of the game's own static libraries that the jobs rest on.
public class RulesTests
{
    [Fact]
    public void SaveKeepsProgressVolumesAndPiecesUntilCleared()
    {
        Play.Start("--scene", "lvl01");
        // A fresh save reads a reached level index of 1, not 0.
        Assert.Equal(1, SavingSystemStaticLibrary.CheckReachedLevelIndex());
        SavingSystemStaticLibrary.SetReachedLevelIndex(7);
        SavingSystemStaticLibrary.SetMusicVolumeSaveData(0.25f);
        SavingSystemStaticLibrary.SetArtifactPieceColleted(EArtifactType.ELEPHANT, EArtifactPieceType.PIECE_02, true);
        // Marking a never-saved piece as not collected writes no key, as the HasKey check after
        // the restart shows.
        SavingSystemStaticLibrary.SetArtifactPieceColleted(EArtifactType.KNIFE, EArtifactPieceType.PIECE_01, false);

        // The same prefs file is kept, so the level, volume and piece written above must survive
        // into this run.
        Play.Restart("--scene", "lvl01");
        Assert.Equal(7, SavingSystemStaticLibrary.CheckReachedLevelIndex());
        Assert.Equal(0.25f, SavingSystemStaticLibrary.CheckMusicVolumeSaveData());
        Assert.True(PlayerPrefs.HasKey(SavingSystemStaticLibrary.GetArtifactPieceSaveName(EArtifactType.ELEPHANT, EArtifactPieceType.PIECE_02)));
        Assert.False(PlayerPrefs.HasKey(SavingSystemStaticLibrary.GetArtifactPieceSaveName(EArtifactType.KNIFE, EArtifactPieceType.PIECE_01)));

        SavingSystemStaticLibrary.SetArtifactPieceColleted(EArtifactType.ELEPHANT, EArtifactPieceType.PIECE_02, false);
        Assert.False(SavingSystemStaticLibrary.IsArtifactPieceColleted(EArtifactType.ELEPHANT, EArtifactPieceType.PIECE_02));
        // Clearing brings back the defaults a fresh save reads: level index 1 and music volume 1.
        SavingSystemStaticLibrary.ClearAllSavedData();
        Assert.Equal(1, SavingSystemStaticLibrary.CheckReachedLevelIndex());
        Assert.Equal(1f, SavingSystemStaticLibrary.CheckMusicVolumeSaveData());
    }

    [Fact]
    public void SceneOpensDirectlyOrThroughTheLoadingScene()
    {
        var host = Play.Start("--scene", "lvl01");
        ScenesStaticLibrary.OpenScene(5, ESceneLoadingType.Directly);
        host.Do("wait 0.1");
        Assert.Equal("lvl05", SceneManager.GetActiveScene().name);
        Assert.Equal(5, ScenesStaticLibrary.CurrentSceneIndex);

        // WithLoading opens the loading scene first, and AutoLoadScene.NextScene holds the target
        // 6 for it to load next.
        ScenesStaticLibrary.OpenScene(6, ESceneLoadingType.WithLoading);
        host.Do("wait 0.1");
        Assert.Equal(ScenesStaticLibrary.LoadingScene.Index, ScenesStaticLibrary.CurrentSceneIndex);
        Assert.Equal(6, AutoLoadScene.NextScene);
    }

    [Fact]
    public void ConnectedControllerMakesTheSchemeDaydream()
    {
        var host = Play.Start("--scene", "lvl01");
        // With no controller the scheme is NONE; connecting sets DAYDREAM and disconnecting
        // returns it to NONE.
        Assert.Equal(EOControlScheme.NONE, PlatformDetector.Instance.currentControlScheme);
        host.Do("controller on");
        Assert.Equal(EOControlScheme.DAYDREAM, PlatformDetector.Instance.currentControlScheme);
        host.Do("controller off");
        Assert.Equal(EOControlScheme.NONE, PlatformDetector.Instance.currentControlScheme);
    }
}
