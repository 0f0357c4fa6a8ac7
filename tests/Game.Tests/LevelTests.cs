using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using VRStandardAssets.Examples;
using Xunit;

// The level core (J11, J12, J20, J21, J22; J07 in a level), played in the levels' layout: pads
// Pad1 (start) - Pad2 - Pad3, the trap pad Pad4 with its hazard, the door beyond Pad3.
public class LevelTests
{
    // Starts a level and waits until inputs are on.
    static Host Level(string scene)
    {
        return Play.Start("--scene", scene).Do("wait 2");
    }

    static string PlayerPlace
    {
        get { return MainCharacterBase.Instance.transform.parent.name; }
    }

    static GameObject Menu(string panel)
    {
        return Play.Find("InGameMenu(Clone)/Canvas/" + panel);
    }

    // J11: the player stands on the start pad, only its neighbours show; dwelling on one fades and moves there.
    [Fact]
    public void PlayerStartsOnTheStartPadAndTeleportsByDwelling()
    {
        var host = Level("lvl03");
        Assert.Equal("Pad1", PlayerPlace);
        Assert.True(Play.Find("Pads/Pad1/StandOn").activeSelf);
        Assert.True(Play.Find("Pads/Pad2").activeSelf);
        Assert.True(Play.Find("Pads/Pad4").activeSelf);
        Assert.False(Play.Find("Pads/Pad3").activeSelf);

        host.Do("look Pads/Pad2", "wait 0.5");
        Assert.True(Play.Find("FillBar").activeSelf);
        Assert.Equal("Pad1", PlayerPlace);

        host.Do("wait 1");
        Assert.Equal("FadingEffect", DetectionComponent.Instance.FadingEffect.LastPlayed);
        Assert.Equal("Teleport", Play.Find("Pads/Pad2").GetComponent<Spawner>().AS.lastOneShot.name);
        Assert.Equal("Pad2", PlayerPlace);
        Assert.Equal(12f, MainCharacterBase.Instance.transform.position.z, 3);
        Assert.True(Play.Find("Pads/Pad2/StandOn").activeSelf);
        Assert.True(Play.Find("Pads/Pad3").activeSelf);
        Assert.False(Play.Find("Pads/Pad4").activeSelf);
    }

    // J12: dwelling starts an interaction, looking away ends it, a touch object starts on a click;
    // with the controller a click on a pad teleports before the dwell time.
    [Fact]
    public void DwellStartsLookingAwayEndsAndTouchObjectsStartOnAClick()
    {
        // a fill that runs to its end hides the bar through its clip's end event
        var host = Level("lvl03").Do("look Wall");
        DetectionComponent.Instance.SetFillBarActive(true, 0.5f);
        host.Do("wait 0.6");
        Assert.False(DetectionComponent.Instance.IsFillBarActive());

        host.Do("look GazeBlock", "wait 1.5");
        Assert.True(Play.Find("GazeBlock/Outline").activeSelf);
        host.Do("look Wall");
        Assert.False(Play.Find("GazeBlock/Outline").activeSelf);

        // carried beyond the interaction distance under the gaze, the object is let go
        host.Do("look GazeBlock", "wait 1.5");
        Transform head = Camera.main.transform, block = Play.Find("GazeBlock").transform;
        block.position = head.position + (block.position - head.position) * 4;
        Assert.DoesNotContain("Exception", host.Output("wait 0.5"));
        Assert.False(Play.Find("GazeBlock/Outline").activeSelf);

        host.Do("look TouchBlock", "wait 1.5");
        Assert.False(Play.Find("TouchBlock/Outline").activeSelf);
        host.Do("click");
        Assert.True(Play.Find("TouchBlock/Outline").activeSelf);

        host.Do("controller on", "look Pads/Pad2", "click", "wait 0.7");
        Assert.Equal("Pad2", PlayerPlace);

        // with the controller on from the start, a dwell of 0.5 s starts a pad
        host = Play.Start("--scene", "lvl03").Do("controller on", "wait 2.5", "look Pads/Pad2", "wait 0.7");
        Assert.Equal("Pad2", PlayerPlace);
    }

    // J12: the controller's laser ends where its own ray hits, not where the head looks.
    [Fact]
    public void TheLaserEndsAtItsOwnHitNotAtTheGazePoint()
    {
        var host = Level("lvl03").Do("controller on");
        // the laser's ray passes the wall's layer; the head's ray stops at the wall
        Play.Find("Wall").layer = 8;
        DetectionComponent.Instance.IgnoredLayers = 1 << 8;
        host.Do("look Wall", "click 0.5");
        Assert.Equal(Vector3.zero, Play.Find("DetectionLaser(Clone)/HitEffect").transform.position);
    }

    // J20, J07: the app button pauses; resume puts the player back, quit asks, restart reloads, main menu leaves.
    [Fact]
    public void PauseMenuResumesAsksToQuitRestartsAndLeaves()
    {
        var host = Level("lvl03").Do("look Pads/Pad2", "wait 2", "controller on", "app");
        Assert.True(InGameMenuManager.GameIsPaused);
        Assert.True(Menu("Pause").activeInHierarchy);
        Assert.Equal("PlayerPosition", PlayerPlace);

        host.Do("look Resume", "click", "wait 1");
        Assert.False(Play.Find("InGameMenu(Clone)").activeSelf);
        Assert.Equal("Pad2", PlayerPlace);
        Assert.Equal(12f, MainCharacterBase.Instance.transform.position.z, 3);

        host.Do("app", "look Quit", "click");
        Assert.True(Menu("QuitGame").activeSelf);
        Assert.False(Menu("Pause").activeSelf);
        host.Do("look QuitNo", "click");
        Assert.True(Menu("Pause").activeSelf);

        host.Do("look Restart", "click", "wait 0.1");
        Assert.Equal("Pad1", PlayerPlace);
        Assert.False(InGameMenuManager.GameIsPaused);

        host.Do("wait 2", "app", "look MainMenu", "click", "wait 0.1");
        Assert.Equal("menu", SceneManager.GetActiveScene().name);

        // gaze only, the first hover zooms and tints Resume, and the menu stays open
        Level("lvl03").Do("app", "wait 0.3");
        Assert.True(Menu("Pause").activeInHierarchy);
        Assert.Equal(Color.white, Menu("Pause/Resume").GetComponent<Image>().color);
        Assert.True(Menu("Pause/Resume").transform.localPosition.z < 2.5f);
    }

    // J20: away from the pads (the credits), opening the menu twice and resuming puts the player back where it stood.
    [Fact]
    public void ResumeAwayFromThePadsReturnsToThePlaceBeforeThePause()
    {
        Play.Start("--scene", "credits").Do("wait 2", "controller on", "app", "app", "look Resume", "click", "wait 1");
        Assert.False(InGameMenuManager.GameIsPaused);
        Assert.Equal(Vector3.zero, MainCharacterBase.Instance.transform.position);
    }

    // J20: confirming quit leaves for the headset's home and the logo scene.
    [Fact]
    public void ConfirmedQuitOpensTheLogoScene()
    {
        Level("lvl03").Do("controller on", "app", "look Quit", "click", "look QuitYes", "click", "wait 0.1");
        Assert.Equal("logo", SceneManager.GetActiveScene().name);
    }

    // J20: touching the hazard kills the player; the game-over panel shows 5 s later.
    [Fact]
    public void HazardShowsGameOverFiveSecondsLater()
    {
        var host = Level("lvl03").Do("look Pads/Pad4", "wait 1.8");
        Assert.True(InputsManager.InputsEnabled);
        while (InputsManager.InputsEnabled)
            host.Do("wait 0.1");
        Assert.Equal("PlayerDead", Play.Find("GameSoundManager(Clone)/OneShot").GetComponent<AudioSource>().lastOneShot.name);

        host.Do("wait 4.8");
        Assert.False(InGameMenuManager.GameIsOver);
        host.Do("wait 0.3");
        Assert.True(Menu("GameOver").activeInHierarchy);
        Assert.Equal("Red", InGameMenuManager.Instance.BigSphereRenderer.sharedMaterial.name);
        Assert.Equal("PlayerPosition", PlayerPlace);
    }

    // J20: the fourth death in level 13 offers to skip it; Skip opens the next level.
    [Fact]
    public void FourthDeathInLevel13OffersToSkipIt()
    {
        var host = Level("lvl13").Do("controller on");
        for (int death = 1; death < 4; death++)
        {
            host.Do("look Pads/Pad4", "wait 12");
            Assert.True(Menu("GameOver").activeSelf);
            host.Do("look Restart", "click", "wait 2");
        }
        host.Do("look Pads/Pad4", "wait 12");
        Assert.False(Menu("GameOver").activeSelf);
        Assert.True(Menu("SkipLevel").activeSelf);

        host.Do("look Skip", "click", "wait 0.1");
        Assert.Equal("LoadingScene", SceneManager.GetActiveScene().name);
        Assert.Equal(14, AutoLoadScene.NextScene);

        // the loading scene and the credits carry the in-game menu; the loading waits while paused
        host.Do("wait 2", "app", "wait 10");
        Assert.True(Menu("Pause").activeInHierarchy);
        host.Do("look Resume", "click", "wait 15");
        Assert.Equal("lvl14", SceneManager.GetActiveScene().name);
        Play.Start("--scene", "credits").Do("wait 2", "app");
        Assert.True(Menu("Pause").activeInHierarchy);
    }

    // J21: the door (out of reach from the start) saves the reached level and opens the next one.
    [Fact]
    public void DoorSavesProgressAndOpensTheNextLevel()
    {
        var host = Level("lvl03").Do("look Door", "wait 1.5");
        Assert.Equal("lvl03", SceneManager.GetActiveScene().name);

        host.Do("look Pads/Pad2", "wait 2", "look Door", "wait 1.5");
        Assert.Equal("LoadingScene", SceneManager.GetActiveScene().name);
        Assert.Equal(4, AutoLoadScene.NextScene);
        Assert.Equal(4, SavingSystemStaticLibrary.CheckReachedLevelIndex());

        // replaying an earlier level keeps the highest level reached
        SavingSystemStaticLibrary.SetReachedLevelIndex(22);
        Play.Restart("--scene", "lvl03").Do("wait 2", "look Pads/Pad2", "wait 2", "look Door", "wait 1.5");
        Assert.Equal(22, SavingSystemStaticLibrary.CheckReachedLevelIndex());
    }

    // J21: after level 14 comes intro 1, after level 22 the credits.
    [Fact]
    public void Level14LeadsToIntro1AndLevel22ToTheCredits()
    {
        Level("lvl14").Do("look Pads/Pad2", "wait 2", "look Door", "wait 1.5");
        Assert.Equal(ScenesStaticLibrary.IntroScene1.Index, AutoLoadScene.NextScene);
        Assert.Equal(15, SavingSystemStaticLibrary.CheckReachedLevelIndex());

        Level("lvl22").Do("look Pads/Pad2", "wait 2", "look Door", "wait 1.5");
        Assert.Equal("credits", SceneManager.GetActiveScene().name);
        Assert.Equal(22, SavingSystemStaticLibrary.CheckReachedLevelIndex());
    }

    // J22: the level's piece lies at its place; collecting it saves it and counts it; it does not come back.
    [Fact]
    public void ArtifactPieceIsCollectedCountedAndGoneOnTheNextLoad()
    {
        Play.Start("--scene", "lvl05");
        SavingSystemStaticLibrary.SetArtifactPieceColleted(EArtifactType.ELEPHANT, EArtifactPieceType.PIECE_01, true);
        var host = Play.Restart("--scene", "lvl05").Do("wait 2");
        GameObject piece = Play.Find("ArtifactPiece(Clone)");
        Assert.Equal(new Vector3(-4, 2, 24), piece.transform.position);

        host.Do("look Pads/Pad2", "wait 2", "look ArtifactPiece(Clone)", "wait 1.2");
        Assert.True(SavingSystemStaticLibrary.IsArtifactPieceColleted(EArtifactType.ELEPHANT, EArtifactPieceType.PIECE_02));
        Assert.Equal("2/3", piece.GetComponent<ArtifactPieceScript>().CollectText.text);
        Assert.Equal("Collect", piece.GetComponent<ArtifactPieceScript>().ArtifactAnimator.CurrentState);
        Assert.Equal("ArtifactCollect", Play.Find("GameSoundManager(Clone)/OneShot").GetComponent<AudioSource>().lastOneShot.name);
        host.Do("wait 2");
        Assert.Null(Play.Find("ArtifactPiece(Clone)"));

        Play.Restart("--scene", "lvl05").Do("wait 1");
        Assert.Null(Play.Find("ArtifactPiece(Clone)"));
    }
}
