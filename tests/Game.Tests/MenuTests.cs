using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The main menu (J02, J04, J05, J06, J07) and the splash's download button (J01), played with the
// controller as on the headset: look, click, swipe, app, keys.
public class MenuTests
{
    // Starts the menu on a save that holds these keys ("Key" is 1, or "Key=N"), inputs on and the controller connected.
    static Host Menu(params string[] save)
    {
        Play.Start("--scene", "menu");
        foreach (string key in save)
            PlayerPrefs.SetInt(key.Split('=')[0], key.Contains('=') ? int.Parse(key.Split('=')[1]) : 1);
        return Play.Restart("--scene", "menu").Do("wait 2", "controller on");
    }

    static T Get<T>(string path) where T : Component
    {
        return Play.Find(path).GetComponent<T>();
    }

    // J02: gaze highlights a block, a click opens its section, another block switches, the same block closes.
    [Fact]
    public void SectionsOpenSwitchAndCloseWithHoverZoomAndSounds()
    {
        var host = Menu("FirstLevelFinished", "OldPlayer").Do("controller off", "look Menu/Options");
        Assert.True(Get<MenuBlockButtonScript>("Menu/Options").IsHighlighted);

        host.Do("controller on", "click", "wait 2");
        Assert.True(Play.Find("Menu/OptionsMenu").activeSelf);
        Assert.Equal(Vector3.one, Play.Find("Menu/OptionsMenu").transform.localScale);
        Assert.False(Play.Find("Menu/Logo").activeSelf);
        Assert.Equal(-3.4f, Play.Find("Menu/Play").transform.localPosition.y, 3);
        Assert.Equal(-3f, Play.Find("Menu/Options").transform.localPosition.y, 3);

        host.Do("controller off", "look ClearSave", "wait 1");
        var sound = Get<AudioSource>("GameSoundManager/OneShot");
        Assert.Equal("ButtonHover", sound.lastOneShot.name);
        Assert.Equal(1.25f, Play.Find("ClearSave").transform.localScale.x, 3);
        Assert.Equal(UIButtonsManager.Instance.HighlightedColor, Get<Image>("ClearSave").color);

        host.Do("look Room", "controller on", "look Menu/Artifacts", "click", "wait 3");
        Assert.False(Play.Find("Menu/OptionsMenu").activeSelf);
        Assert.True(Play.Find("Menu/Gallery").activeSelf);
        Assert.Equal("Artifacts", MainMenuManager.Instance.ActiveSectionButton.name);

        host.Do("click", "wait 3");
        Assert.False(Play.Find("Menu/Gallery").activeSelf);
        Assert.True(Play.Find("Menu/Logo").activeSelf);
        Assert.Null(MainMenuManager.Instance.ActiveSectionButton);
        Assert.Equal(-3f, Play.Find("Menu/Play").transform.localPosition.y, 3);
    }

    // J02: the update notice shows once, for a save that finished level 1 before the notice existed.
    [Fact]
    public void UpdateNoticeShowsOnceForAnOldPlayer()
    {
        var host = Menu("FirstLevelFinished");
        Assert.True(Play.Find("UpdateNotice").activeSelf);
        host.Do("look UpdateOk", "click");
        Assert.False(Play.Find("UpdateNotice").activeSelf);

        Play.Restart("--scene", "menu").Do("wait 1");
        Assert.False(Play.Find("UpdateNotice").activeSelf);

        Menu().Do("wait 1");
        Assert.False(Play.Find("UpdateNotice").activeSelf);
    }

    // J04: tiles locked and unlocked by the reached level, the artifact badge, world paging, a locked
    // tile refusing and an unlocked one opening its level through the loading scene.
    [Fact]
    public void LevelTilesFollowTheSaveAndOpenLevels()
    {
        var host = Menu("ReachedLevelIndex=5", "FirstLevelFinished", "OldPlayer", "Artifact_ELEPHANT_PIECE_01");
        Assert.Equal("Level06Grey", Get<Image>("06").sprite.name); // built by the same rule before the section opens
        host.Do("look Menu/Play", "click", "wait 2");
        Assert.Equal("Level05", Get<Image>("05").sprite.name);
        Assert.True(Play.Find("05").transform.Find("LevelNumber").gameObject.activeSelf);
        Assert.Equal("Level06Grey", Get<Image>("06").sprite.name);
        Assert.False(Play.Find("06").transform.Find("LevelNumber").gameObject.activeSelf);
        Assert.True(Play.Find("03").transform.Find("ArtifactCanvas/ArtifactBadge").gameObject.activeSelf);
        Assert.False(Play.Find("05").transform.Find("ArtifactCanvas/ArtifactBadge").gameObject.activeSelf);

        host.Do("look 06", "click", "wait 1");
        Assert.Equal("menu", SceneManager.GetActiveScene().name);

        host.Do("look NextWorld", "click", "wait 2");
        Assert.False(Play.Find("World1").activeSelf);
        Assert.True(Play.Find("World2").activeSelf);
        host.Do("look PreviousWorld", "click", "wait 2");
        Assert.True(Play.Find("World1").activeSelf);

        host.Do("look 05", "click");
        Assert.Equal("LoadingScene", SceneManager.GetActiveScene().name);
        Assert.Equal(5, AutoLoadScene.NextScene);
    }

    // J04: a save past world 1 opens on world 2, and level 15 goes through intro 1 until it is finished.
    [Fact]
    public void Level15GoesThroughIntro1First()
    {
        var host = Menu("ReachedLevelIndex=16", "FirstLevelFinished", "OldPlayer").Do("look Menu/Play", "click", "wait 2");
        Assert.False(Play.Find("World1").activeSelf);
        host.Do("look 15", "click");
        Assert.Equal(ScenesStaticLibrary.IntroScene1.Index, AutoLoadScene.NextScene);

        Menu("ReachedLevelIndex=16", "FirstLevelFinished", "OldPlayer", "Intro1Finished").Do("look Menu/Play", "click", "wait 2", "look 15", "click");
        Assert.Equal(15, AutoLoadScene.NextScene);
    }

    // J05: the sliders follow the gaze, save their volume and apply it; the clear-save sub-menu.
    [Fact]
    public void SlidersSaveVolumesAndClearSaveResets()
    {
        var host = Menu("FirstLevelFinished", "OldPlayer").Do("look Menu/Options", "click", "wait 2", "controller off",
            "look MusicKnob", "look MusicMin", "wait 0.5", "look NoiseKnob", "look NoiseMin", "wait 0.5", "look Room");
        float music = SavingSystemStaticLibrary.CheckMusicVolumeSaveData(), noise = SavingSystemStaticLibrary.CheckNoiseVolumeSaveData();
        Assert.InRange(music, 0f, 0.2f);
        Assert.InRange(noise, 0f, 0.2f);
        Assert.Equal(music * 0.761f, Get<AudioSource>("GameSoundManager/SoundTrack").volume, 4);
        host.Do("look ClearSave");
        Assert.Equal(noise * noise, Get<AudioSource>("GameSoundManager/OneShot").lastOneShotVolumeScale, 4);

        host = Play.Restart("--scene", "menu").Do("wait 2");
        Assert.Equal(noise, Get<AudioSource>("Ambience").volume, 4);
        Assert.Equal(music * 0.761f, Get<AudioSource>("GameSoundManager/SoundTrack").volume, 4);

        host.Do("controller on", "look Menu/Options", "click", "wait 2", "look ClearSave", "click", "wait 3");
        Assert.True(Play.Find("ClearSaveMenu").activeSelf);
        Assert.False(Play.Find("OptionsButtons").activeSelf);
        host.Do("look ClearSaveNo", "click", "wait 3");
        Assert.False(Play.Find("ClearSaveMenu").activeSelf);
        Assert.True(PlayerPrefs.HasKey("FirstLevelFinished"));

        host.Do("look ClearSave", "click", "wait 3", "look ClearSaveYes", "click", "wait 3");
        Assert.False(PlayerPrefs.HasKey("FirstLevelFinished"));
        Assert.Equal(1f, SavingSystemStaticLibrary.CheckMusicVolumeSaveData());
        Assert.Equal(Play.Find("MusicMax").transform.localPosition, Play.Find("MusicHandle").transform.localPosition);
        Assert.Equal(0.761f, Get<AudioSource>("GameSoundManager/SoundTrack").volume, 4);
        Assert.True(Play.Find("OptionsButtons").activeSelf);
    }

    // J06: collected pieces solid, "n/3", selecting centres and zooms, a swipe rotates, the tutorial shows once.
    [Fact]
    public void GalleryShowsPiecesSelectsZoomsAndRotates()
    {
        var host = Menu("FirstLevelFinished", "OldPlayer", "Artifact_KNIFE_PIECE_02").Do("look Menu/Artifacts", "click", "wait 2");
        var gallery = MainMenuArtifactsManager.Instance;
        Assert.Equal("1/3", Get<Text>("KnifeCount").text);
        Assert.Equal("0/3", Get<Text>("ElephantCount").text);
        Assert.NotEqual(gallery.TransparentMaterial, Get<MeshRenderer>("KnifePiece2").sharedMaterial);
        Assert.Equal(gallery.TransparentMaterial, Get<MeshRenderer>("KnifePiece1").sharedMaterial);

        host.Do("look Elephant", "click", "wait 2");
        var elephant = Get<ArtifactMenuContainer>("Elephant");
        Assert.Equal(gallery.CenterPosition, elephant.transform.localPosition);
        Assert.Equal(gallery.LeftPosition, Play.Find("Knife").transform.localPosition);
        Assert.Equal(gallery.ZoomInOffset, elephant.MeshPivotTransform.localPosition);
        Assert.True(elephant.IsSelected);
        Assert.True(Play.Find("RotationTutorial").activeSelf);

        host.Do("swipe 0.3 0", "wait 0.5");
        Assert.NotEqual(Quaternion.identity, elephant.MeshPivotTransform.localRotation);
        Assert.False(Play.Find("RotationTutorial").activeSelf);

        host.Do("click", "wait 2");
        Assert.False(elephant.IsSelected);
        Assert.Equal(Vector3.zero, elephant.MeshPivotTransform.localPosition);

        Play.Restart("--scene", "menu").Do("wait 2", "controller on", "look Menu/Artifacts", "click", "wait 2", "look Elephant", "click", "wait 2");
        Assert.True(Get<ArtifactMenuContainer>("Elephant").IsSelected);
        Assert.False(Play.Find("RotationTutorial").activeSelf);
    }

    // J07: the app button closes the open section, else asks to quit; Space held opens the global menu.
    [Fact]
    public void AppClosesSectionOrAsksToQuitAndSpaceOpensGlobalMenu()
    {
        var host = Menu("FirstLevelFinished", "OldPlayer").Do("look Menu/Options", "click", "wait 2", "app", "wait 2");
        Assert.False(Play.Find("Menu/OptionsMenu").activeSelf);
        Assert.Null(MainMenuManager.Instance.ActiveSectionButton);
        Assert.True(Play.Find("Menu/Logo").activeSelf);

        host.Do("app", "wait 0.5");
        Assert.True(Play.Find("QuitGame").activeSelf);
        Assert.Equal(Play.Find("InGameMenu/PlayerPosition").transform, Play.Find("Player").transform.parent);
        host.Do("look QuitNo", "click", "wait 0.5", "look Resume", "click", "wait 0.5");
        Assert.False(Play.Find("InGameMenu").activeSelf);
        Assert.Null(Play.Find("Player").transform.parent);
        Assert.Equal(Vector3.zero, Play.Find("Player").transform.position);

        host.Do("key Space 2.5");
        Assert.Equal("logo", SceneManager.GetActiveScene().name);
    }

    // J07: Escape (the back key) quits the game.
    [Fact]
    public void EscapeQuits()
    {
        var host = Menu().Do("key Escape");
        Assert.True(Application.HasQuit);
        Assert.True(host.Ended);
    }

    // J01: without the expansion file, the download box's button shows the message and asks the store 8 s later.
    [Fact]
    public void DownloadButtonShowsMessageAndAsksTheStoreLater()
    {
        var host = Play.Start("--obb", Directory.CreateTempSubdirectory().FullName).Do("wait 12", "controller on", "look Download", "click");
        Assert.StartsWith("The Download Will Start Shortly", Get<Text>("BoxCanvas/Message").text);
        Assert.DoesNotContain("store cannot be reached", host.Output("wait 7.5"));
        Assert.Contains("store cannot be reached", host.Output("wait 1"));
    }
}
