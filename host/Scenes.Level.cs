// The levels 1..22: one small layout, then the content of the level.
//
// Layout (root objects; positions are world, the player looks along +z from Pad1):
//   Player        the rig (Scenes.Player) with a body collider; its MainCharacterScript instantiates
//                 the prefabs GameSoundManager and InGameMenu, so the scene has
//                 "GameSoundManager(Clone)" and "InGameMenu(Clone)" (pause, game-over, skip-level and
//                 quit panels: buttons Resume, Restart, MainMenu, Quit, QuitYes, QuitNo, Skip).
//   LevelPrefabs  inactive: the managers above, ArtifactPiece and the nine piece meshes.
//   UIButtonsManager, AssetsContainer, QuitGameIFReturnClicked   (Scenes.Managers).
//   Pads          TeleportPointsManager; pads Pad1 (start, 0,0,0), Pad2 (0,0,12), Pad3 (0,0,24, on its
//                 anchor Pad3Anchor) and Pad4 (10,0,0, the trap pad); each pad has Idle, Selected,
//                 StandOn and Indicator, and teleports on a dwell or a click. Neighbours: Pad1-Pad2,
//                 Pad1-Pad4, Pad2-Pad3. More pads: Pad(parent, name, position), then visibleSpawners.
//   Door          TeleportDoor (0,2,32): too far from Pad1, reached from Pad2 or Pad3.
//   Hazard        KillEnemy on a MovementPathScript (path HazardPath) sweeping over Pad4 along z.
//   ArtifactsManager, ArtifactPlace (-4,2,24)   the level's piece (Scenes.ArtifactLevels) lies
//                 there as "ArtifactPiece(Clone)" until collected.
//   GazeBlock (-5,2,6), TouchBlock (5,2,6)      plain interactive objects (dwell / click).
//   Wall          (0,3,-10), behind the start: something that is not interactive to look at.
// Content of one level: add a `case N: YourMethod(); break;` to the switch at the end of Level,
// with YourMethod in your own file; it runs after the layout and may find the layout's objects by
// name (GameObject.Find), add objects, or remove some (Object.DestroyImmediate).
using System.Collections.Generic;
using System.Reflection;
using SWS;
using UnityEngine;
using UnityEngine.UI;
using VRStandardAssets.Examples;

public static partial class Scenes
{
    // The managers come with the player, as prefabs; the in-game menu has its pause, game-over and
    // skip-level buttons. Returns the inactive holder of the prefabs.
    static GameObject InGameMenu(GameObject body)
    {
        Managers();
        GameObject prefabs = New("LevelPrefabs");
        prefabs.SetActive(false);
        var menu = GameObject.Find("InGameMenu").GetComponent<InGameMenuManager>();
        foreach (GameObject manager in new[] { GameObject.Find("GameSoundManager"), menu.gameObject })
        {
            manager.transform.SetParent(prefabs.transform, false);
            body.GetComponent<MainCharacterScript>().ManagersPrefabsList.Add(manager);
        }
        Button("Restart", menu.PauseMenuContainer.transform, new Vector3(-1, 1.6f, 3), menu.RestartLevel);
        Button("MainMenu", menu.PauseMenuContainer.transform, new Vector3(1, 1.6f, 3), menu.BackToMainMenu);
        Button("Quit", menu.PauseMenuContainer.transform, new Vector3(0, 0.9f, 3), menu.ShowConfirmQuitMenu);
        Button("Restart", menu.GameoverMenuContainer.transform, new Vector3(-0.5f, 1.6f, 3), menu.RestartLevel);
        Button("MainMenu", menu.GameoverMenuContainer.transform, new Vector3(0.5f, 1.6f, 3), menu.BackToMainMenu);
        Button("Skip", menu.SkipLevelContainer.transform, new Vector3(-0.5f, 1.6f, 3), menu.LoadNextLevel);
        Button("Restart", menu.SkipLevelContainer.transform, new Vector3(0.5f, 1.6f, 3), menu.RestartLevel);
        return prefabs;
    }

    static void LevelLayout()
    {
        Camera head = Player();
        GameObject body = head.transform.parent.gameObject;
        var collider = body.AddComponent<BoxCollider>();
        collider.center = new Vector3(0, 0.9f, 0);
        collider.size = new Vector3(0.6f, 1.8f, 0.6f);

        GameObject prefabs = InGameMenu(body);

        // the pads
        var pads = Add<TeleportPointsManager>("Pads");
        TeleportPointScript pad1 = Pad(pads.transform, "Pad1", new Vector3(0, 0, 0));
        TeleportPointScript pad2 = Pad(pads.transform, "Pad2", new Vector3(0, 0, 12));
        TeleportPointScript pad3 = Pad(pads.transform, "Pad3", new Vector3(0, 0, 24));
        TeleportPointScript pad4 = Pad(pads.transform, "Pad4", new Vector3(10, 0, 0));
        pad1.GetComponent<Spawner>().startSpawner = true;
        pad1.GetComponent<Spawner>().visibleSpawners = new[] { pad2.gameObject, pad4.gameObject };
        pad2.GetComponent<Spawner>().visibleSpawners = new[] { pad1.gameObject, pad3.gameObject };
        pad3.GetComponent<Spawner>().visibleSpawners = new[] { pad2.gameObject };
        pad4.GetComponent<Spawner>().visibleSpawners = new[] { pad1.gameObject };
        pad1.gameObject.AddComponent<TeleportPointRotationHolder>().Points = new List<RotPoint> { new RotPoint(pad2.transform, true) };
        pad2.ForceSpawnerRotation = true;
        pad3.gameObject.AddComponent<SpawnerAnchorFix>().anchorPoint = New("Pad3Anchor", null, pad3.transform.position).transform;

        var door = Add<TeleportDoor>("Door", null, new Vector3(0, 2, 32));
        door.gameObject.AddComponent<BoxCollider>().size = new Vector3(2, 3, 0.5f);
        door.AS = door.gameObject.AddComponent<AudioSource>();

        // a hazard sweeping over the trap pad
        var hazard = Add<KillEnemy>("Hazard", null, new Vector3(10, 2.5f, -6));
        var hazardBox = hazard.gameObject.AddComponent<BoxCollider>();
        hazardBox.isTrigger = true;
        hazardBox.size = new Vector3(1, 2, 1);
        hazard.mvm = hazard.gameObject.AddComponent<MovementPathScript>();
        hazard.mvm.PathManagerScript = Add<PathManager>("HazardPath");
        hazard.mvm.PathManagerScript.waypoints = new[] { New("From", hazard.mvm.PathManagerScript.transform, new Vector3(10, 2.5f, -6)).transform, New("To", hazard.mvm.PathManagerScript.transform, new Vector3(10, 2.5f, 6)).transform };
        hazard.mvm.CanMove = true;
        hazard.mvm.loopMovement = true;
        hazard.mvm.blockIfCollision = false;
        hazard.mvm.MovementSpeed = hazard.mvm.normalSpeed = hazard.mvm.reversedSpeed = 4;

        // the artifact piece of the level
        ArtifactsManager artifacts = Artifacts();
        var piece = Add<ArtifactPieceScript>("ArtifactPiece", prefabs.transform);
        piece.gameObject.AddComponent<SphereCollider>().radius = 1;
        piece.ArtifactAnimator = Add<Animator>("Animator", piece.transform);
        piece.CollectText = Add<Text>("CollectText", piece.transform, Vector3.up);
        piece.CollectText.text = "1/3";
        artifacts.ArtifactBasePrefab = piece.gameObject;
        artifacts.ArtifactPiecesList = new List<FArtifactPieces>();
        for (int a = 0; a < 3; a++)
        {
            var meshes = new GameObject[3];
            for (int p = 0; p < 3; p++)
                meshes[p] = Add<MeshRenderer>((EArtifactType)a + "_" + (EArtifactPieceType)p, prefabs.transform).gameObject;
            artifacts.ArtifactPiecesList.Add(new FArtifactPieces { Pieces = meshes });
        }
        Add<ArtifactPiecePlaceHolderScript>("ArtifactPlace", null, new Vector3(-4, 2, 24));

        Interactive("GazeBlock", new Vector3(-5, 2, 6)).InteractionType = EInterractionType.Auto;
        Interactive("TouchBlock", new Vector3(5, 2, 6)).InteractionType = EInterractionType.Touch;
        New("Wall", null, new Vector3(0, 3, -10)).AddComponent<BoxCollider>().size = new Vector3(20, 6, 1);
    }

    static void Level(int index)
    {
        LevelLayout();
        Tutorials("lvl" + index.ToString("00"));
        // the content of each level (see the top of this file)
        switch (index)
        {
            case 2: LinesContents(); break;
            case 4: BlocksContents(); break;
            case 6: PathsContents(); break;
            case 11: ToolsContents(); break;
            case 12: Level12Contents(); break;
            case 8: OldGazeContents(); break;
            case 9: FlyingContents(); break;
            default:
                break;
        }
    }

    // A teleport pad: gaze dwell or a click teleports (Both); its Spawner shows its state objects.
    static TeleportPointScript Pad(Transform parent, string name, Vector3 position)
    {
        var pad = Add<TeleportPointScript>(name, parent, position);
        pad.InteractionType = EInterractionType.Both;
        pad.gameObject.AddComponent<BoxCollider>().size = new Vector3(2, 0.2f, 2);
        var spawner = pad.gameObject.AddComponent<Spawner>();
        spawner.NewIndicatorImage = New("Indicator", pad.transform, Vector3.up).transform;
        foreach (string state in new[] { "Idle", "Selected", "StandOn" })
            typeof(Spawner).GetField("m" + state + "StateObj", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(spawner, New(state, pad.transform));
        return pad;
    }

    // A plain interactive block with its outline.
    static InteractiveObject Interactive(string name, Vector3 position)
    {
        var block = Add<InteractiveObject>(name, null, position);
        block.gameObject.AddComponent<BoxCollider>();
        var outline = Add<MeshRenderer>("Outline", block.transform);
        outline.sharedMaterial = new Material(Shader.Find("Standard"));
        block.OutlineGameObject = outline.gameObject;
        return block;
    }
}
