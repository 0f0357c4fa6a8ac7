// Level 4's content: a movable block on its rail (J16), rotating pieces and switches (J17).
//
// Objects (world positions; the player's head is at 0,3.1,0 and looks along +z):
//   Rail          PathComponent in the plane z 4, nodes relative to it at (0,3.1,4): End (-1.2,0) -
//                 Start (-0.5,0; collinear, removed at start) - Fork (0,0), branches Up (0,1), Right (2,0).
//   Block         MovableBlockScript at Start with its effects (dust Block/Dust/Dust1, Dust2, the rumble
//                 AudioSource added at start), Block/Outline, and a ConnectorScript whose target is Socket.
//   Socket        the connector target at Up.  Obstacle  a box on the right branch (its face at x 0.9).
//   Freezer       OnFreezerContact pad beyond End (its face at x -1.47), its frost Freezer/Frost/Frost1.
//   Aims/...      points in the rail's plane that the player looks at to lead the block a step at a
//                 time (a step must stay on the block): Back, Mid, Fork, Right, Right1, Right2, Return,
//                 Up, Up1, Up2.
//   Behind the player (z -4): Wheel (RotatingBlock, -3,3.1; its Wheel/Mesh turns; WheelEdge is a point
//                 off its centre), Turner (RotatingSwitcher, 0,3.1; Turner/Knob and the linked platform
//                 TurnerTable), Target (RotatingTarget, 3,3.1; Target/Body), Lever (Switcher, -1.5,2.5,-3;
//                 its Lever/Handle animator's clips end in an event: right turns Turntable
//                 (TurnPlatform19), left hides Gate).
//   DebugForm     RotatingFormScript (keys E and R).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public static partial class Scenes
{
    // A rail for movable blocks: its nodes (relative to it) and the pairs of nodes linked both ways.
    static PathComponent Rail(string name, Vector3 position, Vector3[] positions, int[][] links)
    {
        var rail = Add<PathComponent>(name, null, position);
        GameObject nodes = New("NodesTransform", rail.transform);
        rail.NodesList = new List<NodeComponent>();
        foreach (Vector3 at in positions)
        {
            var node = nodes.AddComponent<NodeComponent>();
            node.Position = at;
            rail.NodesList.Add(node);
        }
        foreach (int[] pair in links)
        {
            rail.NodesList[pair[0]].ConnectTo(rail.NodesList[pair[1]]);
            rail.NodesList[pair[1]].ConnectTo(rail.NodesList[pair[0]]);
        }
        return rail;
    }

    static void BlocksContents()
    {
        // the rail, in the plane z 4 in front of the player
        PathComponent rail = Rail("Rail", new Vector3(0, 3.1f, 4), new[] { new Vector3(-1.2f, 0, 0), new Vector3(-0.5f, 0, 0), Vector3.zero, Vector3.up, new Vector3(2, 0, 0) },
            new[] { new[] { 0, 1 }, new[] { 1, 2 }, new[] { 2, 3 }, new[] { 2, 4 } });

        var block = Add<MovableBlockScript>("Block", null, new Vector3(-0.5f, 3.1f, 4));
        block.gameObject.AddComponent<BoxCollider>();
        block.SetNewPathContainer(rail);
        block.MovableBlockEffects = block.gameObject.AddComponent<MovableBlockEffectsScript>();
        block.MovableBlockEffects.IsStaticDustEffect = true;
        block.MovableBlockEffects.IsFollowing = true;
        GameObject dust = New("Dust", block.transform);
        foreach (string name in new[] { "Dust1", "Dust2" })
            Add<ParticleSystem>(name, dust.transform).playOnAwake = false;
        var outline = Add<MeshRenderer>("Outline", block.transform);
        outline.sharedMaterial = new Material(Shader.Find("Standard"));
        block.OutlineGameObject = outline.gameObject;
        block.gameObject.AddComponent<ConnectorScript>().TargetTransform = New("Socket", null, new Vector3(0, 4.1f, 4)).transform;

        New("Obstacle", null, new Vector3(1.4f, 3.1f, 4)).AddComponent<BoxCollider>();
        var freezer = Add<OnFreezerContact>("Freezer", null, new Vector3(-1.72f, 3.1f, 4));
        freezer.gameObject.AddComponent<BoxCollider>().size = new Vector3(0.5f, 1, 1);
        freezer.ps = new ParticleSystem[0];
        freezer.Par = New("Frost", freezer.transform);
        Add<ParticleSystem>("Frost1", freezer.Par.transform).playOnAwake = false;

        // where the player looks to lead the block, a step at a time
        GameObject aims = New("Aims", null, rail.transform.position);
        foreach (var aim in new[] { ("Back", -0.95f, 0f), ("Mid", -0.5f, 0f), ("Fork", -0.05f, 0f), ("Right", 0.05f, 0f), ("Right1", 0.35f, 0f), ("Right2", 0.65f, 0f), ("Return", 0.2f, 0f), ("Up", 0.1f, 0.1f), ("Up1", 0.1f, 0.45f), ("Up2", 0.1f, 0.95f) })
            New(aim.Item1, aims.transform, new Vector3(aim.Item2, aim.Item3, 0));

        // behind the player: a wheel turned by gaze, a switcher with its platform, a target, a lever
        var wheel = Add<RotatingBlock>("Wheel", null, new Vector3(-3, 3.1f, -4));
        wheel.gameObject.AddComponent<BoxCollider>().size = new Vector3(2, 2, 0.2f);
        wheel.BlockMesh = New("Mesh", wheel.transform).transform;
        New("WheelEdge", null, new Vector3(-2.2f, 3.1f, -4));

        var turner = Add<RotatingSwitcher>("Turner", null, new Vector3(0, 3.1f, -4));
        turner.gameObject.AddComponent<BoxCollider>().size = new Vector3(1, 1, 0.2f);
        turner.rotateObj = New("Knob", turner.transform);
        turner.minDistance = 10;
        var table = Add<RotatingDegrees>("TurnerTable", null, new Vector3(0, 1.5f, -6));
        table.currVec = Vector3.up;
        turner.rotatingDegreesPlatform = new List<RotatingDegrees> { table };

        var target = Add<RotatingTarget>("Target", null, new Vector3(3, 3.1f, -4));
        target.gameObject.AddComponent<BoxCollider>().size = new Vector3(1, 1, 0.2f);
        target.rotateObj = target.interactifObj = Add<MeshRenderer>("Body", target.transform).gameObject;
        target.interactifObj.GetComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard"));
        target.mSwitcher = new Material(Shader.Find("Standard")) { name = "Held" };
        target.minDistance = 10;

        var lever = Add<Switcher>("Lever", null, new Vector3(-1.5f, 2.5f, -3));
        lever.gameObject.AddComponent<BoxCollider>().size = new Vector3(0.6f, 1, 0.2f);
        lever.minDistance = 10;
        lever.anim = Add<Animator>("Handle", lever.transform);
        lever.animEventScript = lever.anim.gameObject.AddComponent<EventAnimationTriggering>();
        // the turn clips end with the event that fires the lever's side
        var turned = new[] { new AnimationEvent { time = 0.5f, functionName = "PlayAnimationEvent" } };
        lever.anim.Events["TurnRight"] = turned;
        lever.anim.Events["TurnLeft"] = turned;
        lever.OnSwitcherTriggred = new UnityEvent();
        lever.OnSwitcherRightTriggred = new UnityEvent();
        lever.OnSwitcherLeftTriggered = new UnityEvent();
        var turntable = Add<TurnPlatform19>("Turntable", null, new Vector3(1.5f, 1.5f, -6));
        turntable.timeSec = 1;
        turntable.clip = new AudioClip { name = "Turntable" };
        lever.OnSwitcherRightTriggred.AddListener(turntable.TurnPlatform);
        GameObject gate = New("Gate", null, new Vector3(-1.5f, 1.5f, -6));
        lever.OnSwitcherLeftTriggered.AddListener(() => gate.SetActive(false));

        Add<RotatingFormScript>("DebugForm", null, new Vector3(4, 3.1f, 2));
    }
}
