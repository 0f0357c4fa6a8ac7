// Level 6's content: moving paths and splines, hazards and creatures, the cutscene and trigger zones.
//
// Objects (root; positions are world). Zones are triggers the player's body enters on a pad.
//   Pad6 (20,0,0)    one more pad, a neighbour of Pad1.
//   LoopPlatform     a MovementPathScript looping on LoopPath (-15,1,8)-(-15,1,14).
//   BlockedPlatform  on BlockedPath (-20,1,8)-(-20,1,20): it stops against Gate (-20,1,14) and goes on
//                    when the gate has gone.
//   SplineTrigger    zone on Pad2, a TriggerSpline: lifts Gate (a splineMove) along GatePath.
//   SetPiece         zone on Pad2, TriggeringAnimationAndRigidbody: enables Bridge's animator, drops
//                    Rock, plays Dust, shows Ruins, rolls Boulder (tag Activator) along BoulderPath.
//   Switch (-3,2,3)  a Switcher with a TriggerSpline: a swipe right starts SwitchMover (splineMove on
//                    SwitchMoverPath) and SwitchPlatform (on SwitchPath, carrying the input lines
//                    LineFed, fed by FeedLine, and LineOpen; NonFilledLine holds unfed lines).
//   CratePlatform    on CratePath (-30,1,8)-(-30,1,14), held at its start by Crate (-30,1,9.5) in its way.
//   Layers: Gate and Crate on "Block" (9), Freezer on "Freezer" (10), which the movers' look-ahead sees.
//   MergedPiece      its effect MergedEffect shows once SwitchMover and SwitchPlatform have both
//                    reached their MergeSlot (an initializePos zone at each path's end).
//   ReversePlatform  looping on ReversePath (-25,1,8)-(-25,1,14) through ReverseZone (TriggerReverse).
//   GiantTrigger (-6,4,10)  ShowGiantWhenPlayerLook: shows Giant and walks it along GiantPath.
//   Creature         EnemyBehavior and KillEnemy, patrolling CreaturePath (20,1,-6)-(20,1,6) over Pad6;
//                    its Mask (tag MASK) passes GonGons (scriptSoundHiHi, randomnessGonGonAnim).
//   SleepingCreature (26,1,-4) asleep on its path.
//   Saw              KillEnemy (scie) and ScieDirectionParticles looping on SawPath (24,2,10)-(34,2,10)
//                    through SawPlatform (ExplosingMovingPlatform, tag MovingPTF: Graph, FX; a movable
//                    block on SawPlatformRail, along z) and SawRock (tag BlockKill).
//   BlockedSaw       the same on BlockedSawPath (24,2,16)-(34,2,16), stopped by SawBlocker (a blocker
//                    on SawBlockerRail).
//   Freezer          FreezerAnimScript (-24,1,-10): Magnet animator, Feed.
//   CutSceneSwitch (-3,2,-3)  a Switcher (trigger once) starting CutScene: the player goes to
//                    CutScenePad (-20,0,-6), CutScenePlatform moves on CutScenePath, the freezer stops,
//                    CutSceneLight shows; then the player comes back.
//   Zones on Pad3: HideZone (DeactivateObject: Scenery), OptimZone (OptimScript: shows FarRoom and
//   FarWall's mesh, hides NearRoom and NearWall's mesh), EventZone (initializePos: hides the giant),
//   and SoundZone (SoundController) on the boulder's way.
using System.Collections.Generic;
using SWS;
using UnityEngine;
using UnityEngine.Events;
using VRStandardAssets.Examples;

public static partial class Scenes
{
    static void PathsContents()
    {
        Transform pads = GameObject.Find("Pads").transform;
        Spawner pad1 = pads.Find("Pad1").GetComponent<Spawner>();
        TeleportPointScript pad6 = Pad(pads, "Pad6", new Vector3(20, 0, 0));
        pad1.visibleSpawners = new List<GameObject>(pad1.visibleSpawners) { pad6.gameObject }.ToArray();
        pad6.GetComponent<Spawner>().visibleSpawners = new[] { pad1.gameObject };
        Vector3 onPad2 = new Vector3(0, 2.4f, 12), onPad3 = new Vector3(0, 2.4f, 24);

        // J18: platforms and movers; the blocks and freezers in a mover's way are on the layers its look-ahead sees
        LayerMask.Layers["Block"] = 9;
        LayerMask.Layers["Freezer"] = 10;
        Mover("CratePlatform", 3, new Vector3(-30, 1, 8), new Vector3(-30, 1, 14));
        New("Crate", null, new Vector3(-30, 1, 9.5f)).AddComponent<BoxCollider>().gameObject.layer = 9;
        MovementPathScript loop = Mover("LoopPlatform", 3, new Vector3(-15, 1, 8), new Vector3(-15, 1, 14));
        loop.loopMovement = true;
        MovementPathScript blocked = Mover("BlockedPlatform", 3, new Vector3(-20, 1, 8), new Vector3(-20, 1, 20));
        blocked.ResumeMovementOnCollisionExit = true;
        var gate = Add<splineMove>("Gate", null, new Vector3(-20, 1, 14));
        gate.gameObject.AddComponent<BoxCollider>();
        gate.gameObject.layer = 9;
        gate.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        gate.pathContainer = Path("GatePath", new Vector3(-20, 1, 14), new Vector3(-20, 5, 14));
        var splineTrigger = Zone<TriggerSpline>("SplineTrigger", onPad2);
        splineTrigger.SplineMoveList = new List<splineMove> { gate };
        splineTrigger.TimeToWait = 0.5f;

        var setPiece = Zone<TriggeringAnimationAndRigidbody>("SetPiece", onPad2);
        setPiece.detectPlayer = true;
        var bridge = Add<Animator>("Bridge", null, new Vector3(-6, 0, 16));
        bridge.enabled = false;
        setPiece.animatorsList = new List<Animator> { bridge };
        var rock = Add<Rigidbody>("Rock", null, new Vector3(-6, 6, 18));
        rock.isKinematic = true;
        setPiece.rigidBodysList = new List<Rigidbody> { rock };
        setPiece.psList = new List<ParticleSystem> { Add<ParticleSystem>("Dust", null, new Vector3(-6, 0, 18)) };
        setPiece.gameObjectToshow = new List<GameObject> { New("Ruins", null, new Vector3(-6, 0, 20)) };
        setPiece.gameObjectToshow[0].SetActive(false);
        var boulder = Add<splineMove>("Boulder", null, new Vector3(-6, 1, 14));
        boulder.tag = "Activator";
        boulder.gameObject.AddComponent<SphereCollider>().radius = 0.5f;
        boulder.pathContainer = Path("BoulderPath", new Vector3(-6, 1, 14), new Vector3(-6, 1, 26));
        setPiece.splineMoveList = new List<splineMove> { boulder };

        var switcher = Switch("Switch", new Vector3(-3, 2, 3));
        var switchSpline = switcher.gameObject.AddComponent<TriggerSpline>();
        var switchMover = Add<splineMove>("SwitchMover", null, new Vector3(-12, 1, 2));
        switchMover.pathContainer = Path("SwitchMoverPath", new Vector3(-12, 1, 2), new Vector3(-12, 1, 6));
        MovementPathScript switchPlatform = Mover("SwitchPlatform", 2, new Vector3(-14, 1, -2), new Vector3(-20, 1, -2));
        switchPlatform.CanMove = false;
        switchSpline.SplineMoveList = new List<splineMove> { switchMover };
        switchSpline.movementPathList = new List<MovementPathScript> { switchPlatform };
        // J21: the movers are pieces that join at their paths' ends; each slot's event adds one to
        // MergedPiece, whose effect shows at the last
        var merged = Add<MergedPiece>("MergedPiece", null, new Vector3(-16, 3, 2));
        merged.pieceToMerge = new List<GameObject> { switchMover.gameObject, switchPlatform.gameObject };
        merged.PS = New("MergedEffect", merged.transform);
        merged.PS.SetActive(false);
        switchMover.gameObject.AddComponent<BoxCollider>();
        foreach (Vector3 end in new[] { new Vector3(-12, 1, 6), new Vector3(-20, 1, -2) })
        {
            var slot = Zone<initializePos>("MergeSlot", end);
            slot.eventToTrigger = new UnityEvent();
            slot.eventToTrigger.AddListener(merged.MergeNewPiece);
        }
        switcher.OnSwitcherRightTriggred.AddListener(() => switchSpline.OnSwitcherStartRight(false));
        switcher.OnSwitcherLeftTriggered.AddListener(() => switchSpline.OnSwitcherStartLeft(false));
        Add<NonFilledLine>("NonFilledLine");
        ColoredLineComponent feed = Line("FeedLine", null, new Vector3(-14, 1, -4), null, Vector3.zero, Vector3.right);
        InputLine(switchPlatform, "LineFed").Source = feed;
        InputLine(switchPlatform, "LineOpen");

        MovementPathScript reverse = Mover("ReversePlatform", 6, new Vector3(-25, 1, 8), new Vector3(-25, 1, 14));
        reverse.loopMovement = true;
        var reverseZone = Add<TriggerReverse>("ReverseZone", null, new Vector3(-25, 1, 13));
        reverseZone.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        reverseZone.mvm = reverse;

        var giant = Add<ShowGiantWhenPlayerLook>("GiantTrigger", null, new Vector3(-6, 4, 10));
        giant.gameObject.AddComponent<BoxCollider>().size = new Vector3(2, 2, 2);
        giant.Giant = New("Giant", null, new Vector3(-10, 0, 30));
        giant.Giant.SetActive(false);
        giant.listToshow = new[] { New("GiantShadow", giant.Giant.transform) };
        giant.SPM = giant.Giant.AddComponent<splineMove>();
        giant.SPM.pathContainer = Path("GiantPath", new Vector3(-10, 0, 30), new Vector3(-16, 0, 30));

        // J19: creatures, saws and the freezer
        EnemyBehavior creature = Creature("Creature", new Vector3(20, 1, -6), new Vector3(20, 1, 6));
        creature.kill = creature.gameObject.AddComponent<KillEnemy>();
        Creature("SleepingCreature", new Vector3(26, 1, -4), new Vector3(26, 1, 4)).isSleeping = true;
        var gongons = Add<scriptSoundHiHi>("GonGons", null, new Vector3(20, 1, 3));
        var gongonsBox = gongons.gameObject.AddComponent<BoxCollider>();
        gongonsBox.isTrigger = true;
        gongonsBox.size = new Vector3(2, 2, 1);
        gongons.AS = gongons.gameObject.AddComponent<AudioSource>();
        gongons.gameObject.AddComponent<randomnessGonGonAnim>().animGonGons = new List<Animator>
        {
            Add<Animator>("GonGon1", gongons.transform, new Vector3(1, 0, 0)),
            Add<Animator>("GonGon2", gongons.transform, new Vector3(2, 0, 0))
        };

        Saw("Saw", 10);
        Saw("BlockedSaw", 16);
        Breakable("SawPlatform", new Vector3(29, 2, 10));
        Breakable("SawBlocker", new Vector3(29, 2, 16)).blocker = true;
        New("SawRock", null, new Vector3(32, 2, 10)).AddComponent<BoxCollider>().tag = "BlockKill";

        var freezer = Add<FreezerAnimScript>("Freezer", null, new Vector3(-24, 1, -10));
        freezer.gameObject.layer = 10;
        freezer.anims.Add(Add<Animator>("Magnet", freezer.transform));
        freezer.gameObjectFeed = new List<GameObject> { New("Feed", freezer.transform) };

        // J24: the cutscene
        var cutscene = Add<CutSceneSpawnersScript>("CutScene");
        cutscene.NextSpanwer = New("CutScenePad", null, new Vector3(-20, 0, -6)).transform;
        cutscene.PathMovement = Mover("CutScenePlatform", 3, new Vector3(-18, 1, -10), new Vector3(-12, 1, -10));
        cutscene.PathMovement.CanMove = false;
        cutscene.freezAnim = freezer;
        cutscene.FirstWaitTime = 2;
        cutscene.SecondWaitTime = 2;
        cutscene.gameObjectsToshow = new List<GameObject> { New("CutSceneLight", null, new Vector3(-20, 4, -8)) };
        cutscene.gameObjectsToshow[0].SetActive(false);
        var cutsceneSwitch = Switch("CutSceneSwitch", new Vector3(-3, 2, -3));
        cutsceneSwitch.TriggerOnce = true;
        cutsceneSwitch.OnSwitcherTriggred.AddListener(cutscene.CutSceneEvent);

        // J25: zones
        var hide = Zone<DeactivateObject>("HideZone", onPad3);
        hide.detectPlayer = true;
        hide.gameObjectsToDeactivate.Add(New("Scenery", null, new Vector3(6, 0, 24)));
        var optim = Zone<OptimScript>("OptimZone", onPad3);
        optim.ActiveGameObjectsList = new[] { New("FarRoom", null, new Vector3(0, 0, 40)) };
        optim.ActiveGameObjectsList[0].SetActive(false);
        optim.DeactGameObjectsList = new[] { New("NearRoom", null, new Vector3(0, 0, 6)) };
        optim.ActiveMeshesList = new[] { Add<MeshRenderer>("FarWall", null, new Vector3(0, 0, 42)) };
        optim.ActiveMeshesList[0].enabled = false;
        optim.DeactMeshesList = new[] { Add<MeshRenderer>("NearWall", null, new Vector3(0, 0, 4)) };
        var eventZone = Zone<initializePos>("EventZone", onPad3);
        eventZone.eventToTrigger = new UnityEvent();
        eventZone.eventToTrigger.AddListener(giant.HideGiant);
        var sound = Zone<SoundController>("SoundZone", new Vector3(-6, 1, 18));
        sound.AS = sound.gameObject.AddComponent<AudioSource>();
        sound.clip = new AudioClip { name = "Rumble" };
    }

    // Waypoints at the positions, under a PathManager.
    static PathManager Path(string name, params Vector3[] points)
    {
        var path = Add<PathManager>(name);
        path.waypoints = new Transform[points.Length];
        for (int i = 0; i < points.Length; i++)
            path.waypoints[i] = New("Point" + i, path.transform, points[i]).transform;
        return path;
    }

    // A platform moving on its own path from the first point, at once.
    static MovementPathScript Mover(string name, float speed, params Vector3[] points)
    {
        var mover = Add<MovementPathScript>(name, null, points[0]);
        mover.gameObject.AddComponent<BoxCollider>().size = new Vector3(1, 0.5f, 1);
        mover.PathManagerScript = Path(name.Replace("Platform", "") + "Path", points);
        mover.CanMove = true;
        mover.MovementSpeed = mover.normalSpeed = mover.reversedSpeed = speed;
        return mover;
    }

    // A trigger box over a pad, with a kinematic body so the player's body sets it off.
    static T Zone<T>(string name, Vector3 position) where T : Component
    {
        var zone = Add<T>(name, null, position);
        var box = zone.gameObject.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = new Vector3(1.5f, 1, 1.5f);
        zone.gameObject.AddComponent<Rigidbody>().isKinematic = true;
        return zone;
    }

    // A lever facing the start pad, that the player holds (dwell or click) and swipes.
    static Switcher Switch(string name, Vector3 position)
    {
        var switcher = Add<Switcher>(name, null, position);
        switcher.transform.rotation = Quaternion.LookRotation(new Vector3(-position.x, 0, -position.z)); // facing Pad1
        switcher.InteractionType = EInterractionType.Both;
        switcher.gameObject.AddComponent<BoxCollider>();
        switcher.anim = switcher.gameObject.AddComponent<Animator>();
        switcher.minDistance = 10;
        switcher.useEventAnim = false;
        switcher.OnSwitcherTriggred = new UnityEvent();
        switcher.OnSwitcherRightTriggred = new UnityEvent();
        switcher.OnSwitcherLeftTriggered = new UnityEvent();
        return switcher;
    }

    // An input line carried by the platform through a connector of its own.
    static ColoredLineComponent InputLine(MovementPathScript platform, string name)
    {
        Transform lines = platform.transform.Find("Lines") ?? New("Lines", platform.transform).transform;
        ColoredLineComponent line = Line(name, lines, Vector3.zero, null, Vector3.zero, Vector3.right);
        platform.gameObject.AddComponent<ConnectorScript>().InputLine = line;
        return line;
    }

    // A GonGon enemy standing at its path's start, with mask, detection cube and effects.
    static EnemyBehavior Creature(string name, Vector3 from, Vector3 to)
    {
        var enemy = Add<EnemyBehavior>(name, null, from);
        enemy.isEnemy = true;
        enemy.timeToWait = 0.5f;
        enemy.turnTime = 0.5f;
        enemy.timeToWaitBeforeNextWalkSound = 0.5f;
        enemy.spm = enemy.gameObject.AddComponent<splineMove>();
        enemy.spm.speed = 4;
        enemy.spm.pathContainer = Path(name + "Path", from, to);
        enemy.anim = enemy.gameObject.AddComponent<Animator>();
        enemy.skn = Add<SkinnedMeshRenderer>("Body", enemy.transform);
        enemy.gameObject.AddComponent<CapsuleCollider>();
        enemy.gameObject.AddComponent<Rigidbody>().isKinematic = true;
        enemy.cubeDetection = New("Detection", enemy.transform);
        var cube = enemy.cubeDetection.AddComponent<BoxCollider>();
        cube.isTrigger = true;
        cube.size = new Vector3(1, 2, 1);
        var mask = Add<MeshRenderer>("Mask", enemy.transform, Vector3.up);
        mask.tag = "MASK";
        mask.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        mask.gameObject.AddComponent<Rigidbody>().isKinematic = true;
        var material = new Material(Shader.Find("Standard"));
        enemy.maskEnemy = new List<GameObject> { mask.gameObject };
        enemy.maskEnemyMat = new List<Material> { material };
        enemy.enemymaskType = new List<bool> { true };
        enemy.enemyType = new List<bool> { true };
        enemy.enemyMaterialList = new List<Material> { material };
        enemy.maskGonGon = new List<GameObject>();
        enemy.gongonmaskType = new List<bool>();
        enemy.gongonType = new List<bool>();
        enemy.psZzz = Add<ParticleSystem>("Zzz", enemy.transform);
        enemy.deathPS = Add<ParticleSystem>("Death", enemy.transform);
        enemy.deathPS.gameObject.SetActive(false);
        enemy.enemyDust = Add<ParticleSystem>("Dust", enemy.transform);
        enemy.audioClipWalk = new AudioClip { name = "GonGonWalk" };
        enemy.turnAudioClip = new AudioClip { name = "GonGonTurn" };
        enemy.attackClip = new AudioClip { name = "GonGonAttack" };
        enemy.sleepingClip = new AudioClip { name = "GonGonSleeping" };
        enemy.dyingClip = new AudioClip { name = "GonGonDying" };
        return enemy;
    }

    // A saw sweeping along x at z, back and forth.
    static void Saw(string name, float z)
    {
        var saw = Add<KillEnemy>(name, null, new Vector3(24, 2, z));
        saw.scie = true;
        saw.clipBlock = new AudioClip { name = "SawBlocked" };
        saw.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        saw.mvm = saw.gameObject.AddComponent<MovementPathScript>();
        saw.mvm.PathManagerScript = Path(name + "Path", new Vector3(24, 2, z), new Vector3(34, 2, z));
        saw.mvm.CanMove = saw.mvm.loopMovement = true;
        saw.mvm.blockIfCollision = false;
        saw.mvm.MovementSpeed = saw.mvm.normalSpeed = saw.mvm.reversedSpeed = 4;
        saw.gameObject.AddComponent<ScieDirectionParticles>().PS = New("Sparks", saw.transform);
        saw.GetComponent<ScieDirectionParticles>().PS.SetActive(false);
    }

    // A platform on its rail that a saw breaks (or, as a blocker, stops), coming back after a while to
    // its start segment.
    static ExplosingMovingPlatform Breakable(string name, Vector3 position)
    {
        var platform = Add<ExplosingMovingPlatform>(name, null, position);
        platform.tag = "MovingPTF";
        platform.gameObject.AddComponent<BoxCollider>().size = new Vector3(2, 1, 2);
        // on its rail, along z through its place
        platform.gameObject.AddComponent<MovableBlockScript>().SetNewPathContainer(Rail(name + "Rail", position, new[] { new Vector3(0, 0, -2), new Vector3(0, 0, 2) }, new[] { new[] { 0, 1 } }));
        platform.Graph = New("Graph", platform.transform);
        platform.FXExplosion = New("FX", platform.transform);
        platform.FXExplosion.SetActive(false);
        platform.clip = new AudioClip { name = "Explosion" };
        return platform;
    }
}
