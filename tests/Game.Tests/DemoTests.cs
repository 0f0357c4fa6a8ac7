using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class DemoTests
{
    static string Scene => SceneManager.GetActiveScene().name;
    static readonly string[] LeaveMap = { "wait 2", "look Pads/Pad2", "wait 2", "look Door", "wait 1.5" };

    // J31: dwelling on play fades to the first demo map with the button's sound; a map's door goes
    // through the demo loading and black scenes to the next map; each map plays its soundtrack.
    [Fact]
    public void PlayStartsTheDemoMapsWhichChainThroughTheLoadingScenes()
    {
        var host = Play.Start("--demo").Do("wait 1", "look DemoMenu/Play", "wait 1.5");
        Assert.Equal("EndFadingEffect", DetectionComponent.Instance.FadingEffect.LastPlayed);
        Assert.Equal("DemoPlay", Play.Find("DemoMenu/Play").GetComponent<AudioSource>().lastOneShot.name);
        host.Do("wait 1");
        Assert.Equal("lvl_demo_01", Scene);
        Assert.Equal("Map02", GameSoundManager.Instance.SoundTrackAudioSource2D.clip.name);
        host.Do(LeaveMap);
        Assert.Equal("LoadingSceneDemo", Scene);
        host.Do("wait 8");
        Assert.Equal("LoadingBlackSceneDemo", Scene);
        host.Do("wait 3");
        Assert.Equal("lvl_demo_02", Scene);
        Assert.Equal("Map03", GameSoundManager.Instance.SoundTrackAudioSource2D.clip.name);
    }

    // J31: after the map named with 15 the chain returns to the demo menu; the ending plays the
    // creature's sound, fades and opens the demo menu.
    [Fact]
    public void LastMapAndEndingReturnToTheDemoMenu()
    {
        Play.Start("--demo", "--scene", "lvl_demo_15").Do(LeaveMap).Do("wait 11");
        Assert.Equal("menu_demo_3d", Scene);

        var host = Play.Start("--demo", "--scene", "WHITE").Do("controller on", "wait 4.5");
        Assert.Equal("gongonDemo", Scene);
        Assert.Equal("GonGon", AudioController.instance.audioSrc.lastOneShot.name);
        host.Do("wait 10");
        Assert.Equal("EndFadingEffect", DetectionComponent.Instance.FadingEffect.LastPlayed);
        Assert.False(DetectionComponent.Instance.canThrowLaser);
        host.Do("wait 1");
        Assert.Equal("menu_demo_3d", Scene);
    }
}
