// Level 9's content: the flying level (J23). Level 8's content: the older gaze path (J26).
//
// Level 9 (world positions; the player stands on Pad1, its head at 0,3.1,0):
//   Player        the layout's rig plus MainCharacterFly (MoveSpeed 5, hides FlyTutorial on the first
//                 click) and a Rigidbody; MainCharacterScript stays for the managers it instantiates.
//   Spheres       Sphere1..6 along -x (x -3..-18, z 0), Sphere7..12 along -z (x -18, z -3..-18), at
//                 head height (y 3.1): InsideASphere, trigger, animator, splineMove on EnergyPath, and
//                 Effects/Collected, Explosion, Follow.
//   Door          the layout's door is the portal: hidden until the twelfth sphere.
//   AudioController  its source (music volume) and clips (named as its fields); no map soundtrack.
// Level 8 (the head at 0,3.1,0):
//   Player/Head   + VRInput, VREyeRaycaster (with the head's Reticle), InteractiveGPERayCast (layer
//                 InteractiveGPERay), child RayPtf, UIDetectionComponent; the layout's
//                 DetectionComponent stays (MovingPlatform calls it) but ignores every layer here.
//   Player        + mainCharacter (platform materials PtfNormal, PtfHold), UICharacterScript.
//   TestButton (-1.5,3.7,5)  VRInteractiveItem, ButtonTestings (tells GameManager its name).
//   Slider (1.5,3.1,6)       VRInteractiveItem, movingBlocks; Slider/Spot off its centre.
//   Track         W0 (-2,2.5,3) - W1 (0,2.5,3), whose Node branches to W2 (2,2.5,3) and W3 (1.5,2.5,4.5).
//   Platform (-1.5,2.5,3)    MovingPlatform on Track (Friction 1).
//   Aims          where the player looks to lead it: A1, A2, Node (next to W1), Branch, Far (on W1-W3).
//   MenuButton (0,4.1,4)     opens the main menu; ReticleOld; GameManager.
using System.Collections.Generic;
using System.Reflection;
using SWS;
using UnityEngine;
using VRStandardAssets.Utils;

public static partial class Scenes
{
    static void FlyingContents()
    {
        Camera head = Camera.main;
        GameObject body = head.transform.parent.gameObject;
        var fly = body.AddComponent<MainCharacterFly>();
        fly.rigidBody = body.AddComponent<Rigidbody>();
        fly.rigidBody.useGravity = false;
        fly.MoveSpeed = 5;
        fly.tutoHide = New("FlyTutorial", head.transform, new Vector3(0, 0, 2));

        // the level's music is AudioController's: the map's soundtrack slot stays empty
        var music = Add<AudioController>("AudioController");
        music.audioSrc = music.gameObject.AddComponent<AudioSource>();
        music.gameObject.AddComponent<AudioSourceAutoVolume>().AudioSourceType = ESoundType.MUSIC;
        body.GetComponent<MainCharacterScript>().ManagersPrefabsList[0].GetComponent<GameSoundManager>().SoundTracks.Maps[8] = null;
        foreach (FieldInfo field in typeof(AudioController).GetFields())
            if (field.FieldType == typeof(AudioClip))
                field.SetValue(music, new AudioClip { name = field.Name });

        GameObject portal = GameObject.Find("Door");
        portal.SetActive(false);
        var path = Add<PathManager>("EnergyPath");
        path.waypoints = new[] { New("Up", path.transform, new Vector3(-9, 8, -9)).transform, New("Portal", path.transform, portal.transform.position).transform };

        GameObject spheres = New("Spheres");
        for (int i = 0; i < 12; i++)
        {
            var sphere = Add<InsideASphere>("Sphere" + (i + 1), spheres.transform, i < 6 ? new Vector3(-3 * (i + 1), 3.1f, 0) : new Vector3(-18, 3.1f, -3 * (i - 5)));
            sphere.portal = portal;
            var shape = sphere.gameObject.AddComponent<SphereCollider>();
            shape.isTrigger = true;
            shape.radius = 0.5f;
            // the entered clip's event sends the energy on
            sphere.gameObject.AddComponent<Animator>().Events["entered"] = new[] { new AnimationEvent { time = 0.5f, functionName = "ShowFollowEnergy" } };
            var mover = sphere.gameObject.AddComponent<splineMove>();
            mover.pathContainer = path;
            mover.speed = 10;
            GameObject effects = New("Effects", sphere.transform);
            foreach (string effect in new[] { "Collected", "Explosion", "Follow" })
                Add<ParticleSystem>(effect, effects.transform);
        }
    }

    static void OldGazeContents()
    {
        LayerMask.Layers["InteractiveGPERay"] = 8;
        Camera head = Camera.main;
        GameObject body = head.transform.parent.gameObject;
        var detection = head.GetComponent<DetectionComponent>();
        detection.IgnoredLayers = detection.cameraIgnoredLayers = ~0;
        var input = head.gameObject.AddComponent<VRInput>();
        var eye = head.gameObject.AddComponent<VREyeRaycaster>();
        Field(eye, "m_Camera", head.transform);
        Field(eye, "m_Reticle", head.GetComponent<Reticle>());
        Field(eye, "m_VrInput", input);
        var platformRay = head.gameObject.AddComponent<InteractiveGPERayCast>();
        Field(platformRay, "m_Camera", head.transform);
        Field(platformRay, "m_ExclusionLayers", (LayerMask)(1 << 8));
        New("RayPtf", head.transform);
        head.gameObject.AddComponent<UIDetectionComponent>();
        body.AddComponent<UICharacterScript>();
        var character = body.AddComponent<mainCharacter>();
        character.MovingPtfNormalMat = new Material(Shader.Find("Standard")) { name = "PtfNormal" };
        character.MovingPtfHoldMat = new Material(Shader.Find("Standard")) { name = "PtfHold" };
        Add<ReticleOld>("ReticleOld").CameraFacing = head;
        Add<GameManager>("GameManager");

        var button = Add<VRInteractiveItem>("TestButton", null, new Vector3(-1.5f, 3.7f, 5));
        button.gameObject.AddComponent<BoxCollider>().size = new Vector3(1, 0.5f, 0.2f);
        button.gameObject.AddComponent<ButtonTestings>();
        var slider = Add<VRInteractiveItem>("Slider", null, new Vector3(1.5f, 3.1f, 6));
        slider.gameObject.AddComponent<BoxCollider>().size = new Vector3(2, 2, 0.2f);
        slider.gameObject.AddComponent<movingBlocks>();
        New("Spot", slider.transform, new Vector3(0.4f, 0.3f, 0));

        Transform track = New("Track").transform;
        foreach (Vector3 point in new[] { new Vector3(-2, 2.5f, 3), new Vector3(0, 2.5f, 3), new Vector3(2, 2.5f, 3), new Vector3(1.5f, 2.5f, 4.5f) })
            New("W" + track.childCount, track, point);
        track.GetChild(1).gameObject.AddComponent<Node>().Nodes = new List<GameObject> { track.GetChild(2).gameObject, track.GetChild(3).gameObject };
        var platform = Add<MovingPlatform>("Platform", null, new Vector3(-1.5f, 2.5f, 3));
        platform.Waypoint = track;
        platform.Friction = 1;
        platform.gameObject.AddComponent<MeshRenderer>();
        var box = platform.gameObject.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = new Vector3(1.6f, 0.3f, 1.6f);
        Transform aims = New("Aims").transform;
        Vector3 branch = new Vector3(1.5f, 0, 1.5f).normalized;
        New("A1", aims, new Vector3(-0.9f, 2.5f, 3));
        New("A2", aims, new Vector3(-0.3f, 2.5f, 3));
        New("Node", aims, new Vector3(-0.1f, 2.5f, 3));
        New("Branch", aims, new Vector3(0, 2.5f, 3) + branch * 0.6f);
        New("Far", aims, new Vector3(0, 2.5f, 3) + branch * 1f);

        Button("MenuButton", null, new Vector3(0, 4.1f, 4), ScenesStaticLibrary.OnMainMenuMap);
    }

    // Sets a serialized private field, as the scene file does.
    static void Field(object target, string name, object value)
    {
        target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
