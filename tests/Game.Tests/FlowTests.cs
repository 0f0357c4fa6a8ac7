using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class FlowTests
{
    static string Scene => SceneManager.GetActiveScene().name;

    // J01: logos fade in and out, then the main menu opens with the expansion file; without it the download box shows.
    [Fact]
    public void SplashOpensMenuOrShowsDownloadBox()
    {
        var host = Play.Start().Do("wait 2");
        Assert.True(Play.Find("LogoSceneManager/Logo1").GetComponent<SpriteRenderer>().color.a > 0.5f);
        host.Do("wait 22");
        Assert.Equal("menu", Scene);

        string empty = Directory.CreateTempSubdirectory().FullName;
        Play.Start("--obb", empty).Do("wait 12");
        Assert.Equal("logo", Scene);
        Assert.True(Play.Find("BoxCanvas").activeSelf);
        Assert.False(Play.Find("UIPlayer").activeSelf);
    }

    // J03: Play opens the story for a new player; after skipping it, intro 0; after finishing intro 0, level 1.
    [Fact]
    public void PlayOpensStoryThenIntro0ThenLevel1()
    {
        string[] play = { "wait 2", "controller on", "look Menu/Play", "click", "wait 11" };
        var host = Play.Start("--scene", "menu").Do(play);
        Assert.Equal("story", Scene);
        host.Do("wait 2", "look Story/Skip/SkipButton", "click", "wait 13");
        Assert.Equal("lvl00_intro0", Scene);
        host = Play.Restart("--scene", "menu").Do(play);
        Assert.Equal("lvl00_intro0", Scene);
        host.Do("wait 2", "look Pads/Pad2", "wait 2", "look Door", "wait 11");
        Assert.Equal("lvl01", Scene);
        Play.Restart("--scene", "menu").Do(play);
        Assert.Equal("lvl01", Scene);
    }

    // J08: the story shows its pictures, then the skip button; skip saves the flags and opens intro 0.
    [Fact]
    public void StorySkipSavesFlagsAndOpensIntro0()
    {
        var host = Play.Start("--scene", "story").Do("wait 1.1");
        var story = Play.Find("Story").GetComponent<StorySequenceScript>();
        Assert.Equal("Story0", story.ColoredStorySpriteRenderer.sprite.name);
        Assert.StartsWith("Listen.", story.StoryTextPart1.text);
        Assert.Equal("Story_Animation", story.StoryAnimator.CurrentState);
        Assert.False(story.SkipButtonContainer.activeSelf);
        host.Do("wait 1", "controller on", "look Story/Skip/SkipButton", "click", "wait 4");
        Assert.True(SavingSystemStaticLibrary.IsStorySceneFinished());
        Assert.Equal(1, PlayerPrefs.GetInt("FirstLaunchPerformed"));
        host.Do("wait 10");
        Assert.Equal("lvl00_intro0", Scene);
    }

    // J08's other end: the story clip's events turn the pictures; after the last one the flags are
    // saved and intro 0 opens.
    [Fact]
    public void StoryEndOpensIntro0()
    {
        var host = Play.Start("--scene", "story").Do("wait 10");
        var story = Play.Find("Story").GetComponent<StorySequenceScript>();
        Assert.Equal("Story1", story.ColoredStorySpriteRenderer.sprite.name);
        host.Do("wait 16", "wait 13");
        Assert.True(SavingSystemStaticLibrary.IsStorySceneFinished());
        Assert.Equal("lvl00_intro0", Scene);
    }

    // J09: finishing intro 0 goes through the loading scene (a creature set, animated text, fading
    // sound) and the black scene to level 1.
    [Fact]
    public void LoadingSceneLeadsThroughBlackSceneToTarget()
    {
        var host = Play.Start("--scene", "lvl00_intro0").Do("wait 2", "look Pads/Pad2", "wait 2", "look Door", "wait 1.5");
        Assert.Equal("LoadingScene", Scene);
        Assert.True(SavingSystemStaticLibrary.IsIntro0Finshed());
        Assert.Single(Enumerable.Range(0, 3), i => Play.Find("Setup" + i).activeSelf);
        var text = Play.Find("LoadingText").GetComponent<Text>();
        string before = text.text;
        host.Do("wait 0.8");
        Assert.StartsWith("Loading.", text.text);
        Assert.NotEqual(before, text.text);
        host.Do("wait 4.2");
        Assert.InRange(Play.Find("LoadingMusic").GetComponent<AudioSource>().volume, 0.1f, 0.9f);
        host.Do("wait 1");
        Assert.Equal("LoadingBlackSceneMenu", Scene);
        host.Do("wait 3");
        Assert.Equal("lvl01", Scene);
    }

    // J10: the credits scroll, their sound fades after 15 s, then the main menu opens.
    [Fact]
    public void CreditsScrollFadeAndOpenMenu()
    {
        var host = Play.Start("--scene", "credits").Do("wait 2");
        Assert.True(Play.Find("CreditsText").transform.position.y > 50f);
        host.Do("wait 13.25");
        Assert.InRange(Play.Find("CreditsMusic").GetComponent<AudioSource>().volume, 0.1f, 0.9f);
        host.Do("wait 0.5");
        Assert.Equal("menu", Scene);
    }
}
