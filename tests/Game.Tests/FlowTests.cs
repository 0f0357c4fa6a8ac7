using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class FlowTests
{
    // J01: logos fade in and out, then the main menu opens with the expansion file; without it the download box shows.
    [Fact]
    public void SplashOpensMenuOrShowsDownloadBox()
    {
        var host = Play.Start().Do("wait 2");
        Assert.True(Play.Find("LogoSceneManager/Logo1").GetComponent<SpriteRenderer>().color.a > 0.5f);
        host.Do("wait 10");
        Assert.Equal("LoadingScene", SceneManager.GetActiveScene().name);
        Assert.Equal(ScenesStaticLibrary.MainMenuScene.Index, AutoLoadScene.NextScene);

        string empty = Directory.CreateTempSubdirectory().FullName;
        Play.Start("--obb", empty).Do("wait 12");
        Assert.Equal("logo", SceneManager.GetActiveScene().name);
        Assert.True(Play.Find("BoxCanvas").activeSelf);
        Assert.False(Play.Find("UIPlayer").activeSelf);
    }
}
