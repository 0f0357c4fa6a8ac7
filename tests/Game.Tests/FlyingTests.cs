using UnityEngine;
using UnityEngine.SceneManagement;
using VRStandardAssets.Utils;
using Xunit;

// The flying level (J23, lvl09) and the older gaze path (J26, lvl08): see host/Scenes.Flying.cs.
public class FlyingTests
{
    static Vector3 Body
    {
        get { return MainCharacterBase.Instance.transform.position; }
    }

    // J23: a click starts and another stops flight along the gaze; each sphere flown into counts once,
    // the music changes after 5 and 9, the portal opens at 12.
    [Fact]
    public void FlightCollectsTheSpheresChangesTheMusicAndOpensThePortal()
    {
        var host = Play.Start("--scene", "lvl09").Do("wait 2");
        AudioSource music = AudioController.instance.audioSrc;
        Assert.Equal("firstClip", music.clip.name);

        host.Do("look Spheres/Sphere1", "click", "wait 3", "click");
        Assert.False(Play.Find("FlyTutorial").activeSelf);
        Assert.Equal(5, InsideASphere.count);
        Assert.Equal("secondClip", music.clip.name);
        Assert.Equal("transitionOne", music.lastOneShot.name);
        Vector3 stopped = Body;
        host.Do("look Spheres/Sphere4", "wait 1");
        Assert.Equal(stopped, Body);

        // back through spheres 5 and 4: they do not count again
        host.Do("click", "wait 1", "click");
        Assert.Equal(5, InsideASphere.count);
        Assert.False(Play.Find("Door").activeSelf);

        // to the corner (x -18), then along the second row
        host.Do("look Spheres/Sphere6", "click", "wait 1.55", "look Spheres/Sphere12", "wait 4");
        Assert.Equal(12, InsideASphere.count);
        Assert.Equal("thirdClip", music.clip.name);
        Assert.Equal("transitionTwo", music.lastOneShot.name);
        Assert.True(Play.Find("Door").activeSelf);
        Assert.True(DetectionComponent.Instance.canThrowLaser);

        // with the controller, the player flies while the click is held
        host = Play.Start("--scene", "lvl09").Do("controller on", "wait 2", "look Spheres/Sphere1");
        Vector3 start = Body;
        host.Do("click 0.5");
        Vector3 released = Body;
        Assert.NotEqual(start, released);
        host.Do("wait 1");
        Assert.Equal(released, Body);
    }

    // J26: hover and clicks reach the VR items and both reticles follow the hit; the movingBlocks
    // item centres on the gaze; a platform gazed for the hold time slides along its track with the
    // head and takes the branch, a click lets it go; UIDetectionComponent hovers and clicks its button.
    [Fact]
    public void OldGazePathReachesItemsAndSlidesAHeldPlatform()
    {
        var host = Play.Start("--scene", "lvl08").Do("wait 2", "look TestButton");
        var button = Play.Find("TestButton").GetComponent<VRInteractiveItem>();
        Assert.True(button.IsOver);
        Assert.Equal(4.9f, Camera.main.GetComponent<Reticle>().ReticleTransform.position.z, 3);
        Assert.Equal(4.9f, Play.Find("ReticleOld").transform.position.z, 3);
        Assert.Contains("Button clicked: TestButton", host.Output("click"));

        // the gaze meets Slider's face (z 5.9) on its way to Spot (1.9,3.4,6): that point becomes the face's centre
        host.Do("look Slider/Spot");
        Assert.False(button.IsOver);
        Assert.Equal(1.9f * 5.9f / 6, Play.Find("Slider").transform.position.x, 3);
        Assert.Equal(3.1f + 0.3f * 5.9f / 6, Play.Find("Slider").transform.position.y, 3);

        var platform = Play.Find("Platform");
        host.Do("look Platform", "wait 0.5");
        Assert.Null(platform.GetComponent<MeshRenderer>().sharedMaterial);
        host.Do("wait 0.7", "look Aims/A1", "look Aims/A2", "look Aims/Node", "look Aims/Branch");
        Assert.Equal("PtfHold", platform.GetComponent<MeshRenderer>().sharedMaterial.name);
        Assert.True(Vector3.Distance(Play.Find("Aims/Branch").transform.position, platform.transform.position) < 0.001f);
        Vector3 branch = platform.transform.position;
        host.Do("click", "look Aims/Far");
        Assert.Equal("PtfNormal", platform.GetComponent<MeshRenderer>().sharedMaterial.name);
        Assert.Equal(branch, platform.transform.position);

        host.Do("look MenuButton");
        Assert.Equal(Play.Find("MenuButton").GetComponent<MenuButtonScript>(), UIDetectionComponent.Instance.ButtonInView);
        host.Do("click", "wait 1");
        Assert.Equal("menu", SceneManager.GetActiveScene().name);
    }

    // MovingPlatform: looking away drops a held platform; back on it, the hold time starts again.
    [Fact]
    public void LookingAwayDropsAHeldPlatform()
    {
        Play.Start("--scene", "lvl08").Do("wait 2", "look Platform", "wait 1.2", "look Wall", "look Platform", "wait 0.5", "look Aims/A1");
        var platform = Play.Find("Platform");
        Assert.Equal("PtfNormal", platform.GetComponent<MeshRenderer>().sharedMaterial.name);
        Assert.Equal(-1.5f, platform.transform.position.x, 3);
    }
}
