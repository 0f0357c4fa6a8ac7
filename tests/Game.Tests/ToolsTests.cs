using UnityEngine;
using UnityEngine.UI;
using UnityEngine.VR;
using VRStandardAssets.Utils;
using Xunit;

// The utilities and debug tools (J32): level 11 carries them, the --debug option the cheats.
public class ToolsTests
{
    static string Text(string path)
    {
        return Play.Find(path).GetComponent<Text>().text;
    }

    // The cheats seed the save that the menu shows; the overlay and counter update; the mouse turns the
    // view; clicks step through the showcase; the camera shakes at start; followers keep to their targets.
    [Fact]
    public void DebugToolsWork()
    {
        Play.Start("--debug").Do("wait 24", "controller on", "look Menu/Play", "click", "wait 2");
        Assert.Equal("menu", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.True(Play.Find("World2").activeSelf);
        Play.Restart("--scene", "menu").Do("wait 2", "controller on", "look Menu/Artifacts", "click", "wait 2");
        Assert.Null(Play.Find("DebugCheatsManager"));
        Assert.Equal("3/3", Text("ElephantCount"));

        var host = Play.Start("--scene", "lvl11").Do("wait 0.05");
        Transform head = Play.Find("Head").transform;
        Assert.Equal(0.1f, head.localPosition.x, 3);
        host.Do("wait 2");
        Assert.Equal(0f, head.localPosition.x, 3);
        Assert.Equal("FPS: 60.00", Text("FPS_Text"));
        Assert.Equal("60", Text("FPSCounter"));
        Assert.Equal("0.3", Text("Debug_Text"));
        Assert.Equal("None", Text("GearController"));

        host.Do("mouse 18 -3");
        Assert.Equal(90f, head.parent.eulerAngles.y, 2);
        Assert.Equal(15f, head.localEulerAngles.x, 2);

        Assert.False(Play.Find("Hazard").GetComponent<MovementPathScript>().enabled);
        host.Do("click", "click");
        Assert.True(Play.Find("Showcase/Item2").activeSelf);
        Assert.False(Play.Find("Showcase/Item1").activeSelf);
        Assert.Equal("Item2", Text("Showcase/Label"));
        host.Do("click", "click");
        Assert.True(Play.Find("Showcase/Item1").activeSelf && Play.Find("Showcase/Item3").activeSelf);

        Vector3 pad = Play.Find("MovingPad").transform.position;
        host.Do("wait 1");
        Assert.NotEqual(pad, Play.Find("MovingPad").transform.position);
        Assert.InRange(Play.Find("MovingPad").transform.position.x, 5f, 9f);
        Assert.Equal(Play.Find("MovingPad").transform.position, Play.Find("PadLamp").transform.position);
    }

    // Renderers out of the camera's view switch off and back on when the view turns; enlarged bounds keep one on.
    [Fact]
    public void CullingSwitchesRenderersByTheView()
    {
        var host = Play.Start("--scene", "lvl11").Do("wait 2");
        Assert.True(Play.Find("CullFront").GetComponent<MeshRenderer>().enabled);
        Assert.False(Play.Find("CullBack").GetComponent<MeshRenderer>().enabled);
        Assert.True(Play.Find("Unculled").GetComponent<MeshRenderer>().enabled);
        host.Do("mouse 36 0");
        Assert.False(Play.Find("CullFront").GetComponent<MeshRenderer>().enabled);
        Assert.True(Play.Find("CullBack").GetComponent<MeshRenderer>().enabled);
        Assert.True(Play.Find("Unculled").GetComponent<MeshRenderer>().enabled);
    }

    // Three points give two quads, textured from the row (v 1) to the far edge (v 0); a point's own
    // width overrides the ribbon's.
    [Fact]
    public void RibbonHasOneQuadPerPairOfPoints()
    {
        Play.Start("--scene", "lvl11").Do("wait 0.1");
        Mesh mesh = Play.Find("Ribbon").GetComponent<MeshFilter>().sharedMesh;
        Assert.Equal(8, mesh.vertices.Length);
        Assert.Equal(new[] { 0, 1, 3, 1, 2, 3, 4, 5, 7, 5, 6, 7 }, mesh.triangles);
        Assert.Equal(new Vector3(1, 0, 0.5f), mesh.vertices[3 + 4]);
        Assert.Equal(new Vector3(2, 0.5f, 1), mesh.vertices[2 + 4]);
        Assert.Equal(new[] { new Vector2(0, 1), new Vector2(1, 1), new Vector2(1, 0), new Vector2(0, 0) }, mesh.uv[4..]);

        // the far edges keep to the ribbon's own space when it is turned
        Play.Find("Ribbon").transform.rotation = Quaternion.Euler(0, 90, 0);
        Play.Find("Ribbon").GetComponent<MeshGen>().refreshMesh();
        Assert.True(mesh.vertices[3 + 4] == new Vector3(1, 0, 0.5f));
    }

    // The VR layer is on with one device manager across loads, the reticle canvas is on top, a pause recentres.
    [Fact]
    public void VRSetUpAndRecentringOnPause()
    {
        var host = Play.Start("--scene", "lvl00_intro0").Do("wait 1");
        Assert.True(VRSettings.enabled);
        Canvas reticle = Play.Find("Reticle").GetComponent<Canvas>();
        Assert.True(reticle.enabled);
        Assert.Equal(32767, reticle.sortingOrder);
        host.Do("pause");
        Assert.Equal(2, InputTracking.RecenterCount);
        VRDeviceManager manager = VRDeviceManager.Instance;
        host.Do("wait 1", "look Pads/Pad2", "wait 2", "look Door", "wait 1.5");
        Assert.Equal("LoadingScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Single(Object.FindObjectsOfType<VRDeviceManager>());
        Assert.Same(manager, VRDeviceManager.Instance);
    }
}
