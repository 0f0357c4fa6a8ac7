// The utilities and debug tools (J32): the content of level 11, and the cheats of the --debug option.
//
// Level 11 (root objects, world positions; the player at Pad1 looks along +z):
//   Player/Head   also FPSCameraComponent (the mouse turns the body and pitches the head: here the view
//                 follows the `mouse` command, and `look` is undone the next frame) and CamShake, set
//                 to shake once at the start. Player/Head/DebugCanvas: VRDebug with FPS_Text,
//                 Debug_Text and GearController, and FPSCounter (VRFPSCounter).
//   Showcase      (0,1.6,4) ShowNextObjects: left clicks step through Item1..Item3, the name on Label;
//                 at start it disables the Hazard's scripts.
//   MovingPad     a pad shown from Pad1, sliding between (5,4,24) and (9,4,24) (TranslateSpawner);
//                 PadLamp keeps to it (ForceRotationPosition).
//   Optimization  CustomOptimizationScript with the head's camera: every mesh renderer on at start is
//                 switched by the view. CullFront (0,1.6,6), CullBack (0,1.6,-6), Unculled (2,1.6,-6)
//                 whose CustomCullingScript gives its mesh bounds of 100.
//   Ribbon        (-3,1,4) MeshGen, MeshWidth 0.5, Points P0 (0,0,0), P1 (1,0,0), P2 (2,0.5,0; width 1).
//   MixerSource   (-6,1,8) red -> MixerLine -> Mixer (-6,1,10), target red: its success event calls
//                 TestMixerEvent.FireEvent and TestScr.xtest (log lines).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using VRStandardAssets.Examples;
using VRStandardAssets.Utils;

public static partial class Scenes
{
    static void ToolsContents()
    {
        Camera head = GameObject.Find("Player/Head").GetComponent<Camera>();
        head.gameObject.AddComponent<FPSCameraComponent>();
        head.gameObject.AddComponent<CamShake>().startShake = true;
        var debug = Add<VRDebug>("DebugCanvas", head.transform, new Vector3(0, 0, 1));
        debug.gameObject.AddComponent<Canvas>();
        foreach (string text in new[] { "FPS_Text", "Debug_Text", "GearController" })
            Add<Text>(text, debug.transform);
        Add<Text>("FPSCounter", debug.transform).gameObject.AddComponent<VRFPSCounter>();

        var showcase = Add<ShowNextObjects>("Showcase", null, new Vector3(0, 1.6f, 4));
        showcase.t = Add<Text>("Label", showcase.transform, Vector3.up);
        showcase.GOToShow = new List<GameObject>();
        for (int i = 1; i <= 3; i++)
            showcase.GOToShow.Add(New("Item" + i, showcase.transform, new Vector3(i - 2, 0, 0)));
        showcase.scriptsToDisable = new List<MonoBehaviour> { GameObject.Find("Hazard").GetComponent<KillEnemy>() };

        TeleportPointScript moving = Pad(GameObject.Find("Pads").transform, "MovingPad", new Vector3(7, 4, 24));
        moving.gameObject.AddComponent<TranslateSpawner>();
        var pad1 = GameObject.Find("Pads/Pad1").GetComponent<Spawner>();
        pad1.visibleSpawners = new List<GameObject>(pad1.visibleSpawners) { moving.gameObject }.ToArray();
        Add<Light>("PadLamp").gameObject.AddComponent<ForceRotationPosition>().parToFollow = moving.transform;

        Add<CustomOptimizationScript>("Optimization").MainCamera = head;
        Add<MeshRenderer>("CullFront", null, new Vector3(0, 1.6f, 6));
        Add<MeshRenderer>("CullBack", null, new Vector3(0, 1.6f, -6));
        var unculled = Add<MeshRenderer>("Unculled", null, new Vector3(2, 1.6f, -6));
        unculled.gameObject.AddComponent<MeshFilter>();
        unculled.gameObject.AddComponent<CustomCullingScript>();

        var ribbon = Add<MeshGen>("Ribbon", null, new Vector3(-3, 1, 4));
        ribbon.MeshWidth = 0.5f;
        ribbon.gameObject.AddComponent<MeshFilter>();
        ribbon.gameObject.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard"));
        Add<Point>("P0", ribbon.transform);
        Add<Point>("P1", ribbon.transform, new Vector3(1, 0, 0));
        Add<Point>("P2", ribbon.transform, new Vector3(2, 0.5f, 0)).HackMeshWidth = 1;

        var source = Add<SourceScript>("MixerSource", null, new Vector3(-6, 1, 8));
        source.SourceColor = Color.red;
        source.SourceMeshIndicatorList = new List<MeshRenderer>();
        var line = Add<ColoredLineComponent>("MixerLine", source.transform);
        line.GetComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Line"));
        line.Source = source;
        line.GetPoints().Add(new LinePoint(Vector3.zero, Vector3.up));
        line.GetPoints().Add(new LinePoint(new Vector3(0, 0, 2), Vector3.up));
        line.UpdateLineMesh();
        var mixer = Add<MixerScript>("Mixer", null, new Vector3(-6, 1, 10));
        mixer.Inputs = new[] { line };
        mixer.TargetColor = Color.red;
        mixer.SourceMeshIndicatorList = new List<MeshRenderer>();
        mixer.indicatorMeshsTarget = new List<MeshRenderer>();
        mixer.SuccessEvent = new UnityEngine.Events.UnityEvent();
        mixer.SuccessEvent.AddListener(mixer.gameObject.AddComponent<TestMixerEvent>().FireEvent);
        mixer.SuccessEvent.AddListener(mixer.gameObject.AddComponent<TestScr>().xtest);
    }

    // The --debug option: the start scene also carries the DebugCheatsManager, built first so that its
    // Awake seeds the save (everything unlocked, the elephant and one knife piece) before the scene reads it.
    public static void DebugCheats(int index)
    {
        var start = Engine.Scenes[index];
        Engine.Scenes[index] = (start.Name, () =>
        {
            var cheats = Add<DebugCheatsManager>("DebugCheatsManager");
            cheats.FirstLaunchPerformed = cheats.FirstLevelFinished = cheats.Intro0Finshed = cheats.Intro1Finshed = true;
            cheats.ReachedLevelIndex = 22;
            cheats.CollectedArtifactPieces = new FCheatCollectedArtifactPieces { Elephant01 = true, Elephant02 = true, Elephant03 = true, Knife02 = true };
            cheats.ShowArtifactsRotationTutorial = false;
            start.Build();
        });
    }
}
