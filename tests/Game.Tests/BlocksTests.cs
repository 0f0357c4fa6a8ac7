using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Movable blocks (J16) and rotating pieces and switches (J17), played in level 4: the block's rail
// lies in front of the player (the Freezer pad - End - Fork, branches Right to the Obstacle and Up to
// the Socket); the wheel, switcher, target and lever are behind (see host/Scenes.Blocks.cs).
public class BlocksTests
{
    static float X(string path)
    {
        return Play.Find(path).transform.position.x;
    }

    static float Angle(string path, int axis)
    {
        return Mathf.DeltaAngle(0, Play.Find(path).transform.localEulerAngles[axis]);
    }

    // J16: held by dwell, the block follows the gaze a step at a time, rumbles and raises dust, is
    // gripped by the freezer pad, takes the branch the gaze points to, stops short of the obstacle
    // and snaps to the connector target with its sound.
    [Fact]
    public void HeldBlockFollowsTheGazeAlongItsRailAndItsBranches()
    {
        var host = Play.Start("--scene", "lvl04").Do("wait 2", "look Block", "wait 1.5", "look Aims/Back", "wait 0.1");
        var rumble = Play.Find("Block").GetComponent<AudioSource>();
        var dust = Play.Find("Block/Dust/Dust1").GetComponent<ParticleSystem>();
        Assert.Equal("DefaultRockLoop", rumble.clip.name);
        Assert.True(rumble.isPlaying);
        Assert.True(dust.isPlaying && dust.loop);
        Assert.Equal(-0.95f, X("Block"), 3); // where the gaze led it, its side 0.02 from the pad
        Assert.True(Play.Find("Freezer/Frost/Frost1").GetComponent<ParticleSystem>().isPlaying);
        Assert.Equal("MagnetBlock", GameSoundManager.Instance.OneShotAudioSource2D.lastOneShot.name);

        host.Do("wait 1");
        Assert.False(rumble.isPlaying);
        Assert.False(dust.loop);

        // at the fork the block takes a new branch at most every 0.15 s
        host.Do("look Aims/Mid", "look Aims/Fork", "wait 0.2", "look Aims/Right", "look Aims/Right1", "look Aims/Right2", "wait 0.5");
        Assert.Equal(0.375f, X("Block"), 2); // led to 0.55, it stops 0.025 short of the obstacle

        host.Do("look Aims/Return", "wait 0.2", "look Aims/Up", "look Aims/Up1", "look Aims/Up2", "wait 0.5");
        Assert.Equal(Play.Find("Socket").transform.position, Play.Find("Block").transform.position);
        Assert.Equal("BeginSnapStone", GameSoundManager.Instance.OneShotAudioSource2D.lastOneShot.name);
    }

    // The rail rules: the nearest point of a segment is clamped to its ends; at start a node between
    // two collinear segments is removed and its neighbours joined, a corner and a fork are kept.
    [Fact]
    public void NearestPointIsClampedToTheSegmentAndCollinearNodesAreRemoved()
    {
        Vector3 a = Vector3.zero, b = new Vector3(2, 0, 0);
        Assert.Equal(new Vector3(1, 0, 0), PathUtils.FindNerestPoint(new Vector3(1, 5, 0), a, b));
        Assert.Equal(a, PathUtils.FindNerestPoint(new Vector3(-3, 1, 0), a, b));
        Assert.Equal(b, PathUtils.FindNerestPoint(new Vector3(7, -1, 0), a, b));

        Play.Start("--scene", "lvl04");
        List<NodeComponent> rail = Play.Find("Rail").GetComponent<PathComponent>().NodesList;
        Assert.Equal(new[] { new Vector3(-1.2f, 0, 0), Vector3.zero, Vector3.up, new Vector3(2, 0, 0) }, rail.ConvertAll(n => n.Position));
        Assert.True(rail[0].IsConnectedTo(rail[1]) && rail[1].IsConnectedTo(rail[0]));

        PathComponent Path()
        {
            var path = new GameObject("Path").AddComponent<PathComponent>();
            path.NodesList = new List<NodeComponent>();
            NodeComponent previous = null;
            foreach (Vector3 position in new[] { a, new Vector3(1, 0, 0), b, new Vector3(2, 1, 0), new Vector3(2, 3, 0) })
            {
                var node = path.gameObject.AddComponent<NodeComponent>();
                node.SetNodeAttachements(previous);
                node.Position = position;
                path.NodesList.Add(previous = node);
            }
            return path;
        }
        var path = Path();
        path.AutoRemoveLinearPoints();
        Assert.Equal(new[] { a, b, new Vector3(2, 3, 0) }, path.NodesList.ConvertAll(n => n.Position));
        Assert.True(path.AreConnectedNodes(0, 1) && path.AreConnectedNodes(1, 2));

        // snap points that go straight through are removed at once; a segment is the same either way round
        path = Path();
        path.RemoveSnapPoints(new[] { 1, 3 });
        Assert.Equal(new[] { a, b, new Vector3(2, 3, 0) }, path.NodesList.ConvertAll(n => n.Position));
        Assert.True(path.AreConnectedNodes(0, 1) && path.AreConnectedNodes(1, 2));
        Assert.Contains(new PathSegment(path.NodesList[1], path.NodesList[0]), new HashSet<PathSegment> { new PathSegment(path.NodesList[0], path.NodesList[1]) });
    }

    // J17: gazing off-centre turns the wheel by its step; swipes turn the switcher with its
    // platform and the target by 90 degrees; a lever swipe plays its sound and, at its clip's
    // event, fires its side's event once (the turning platform turns 50 degrees); E and R turn the
    // debug object, and back.
    [Fact]
    public void GazeSwipesAndKeysTurnTheRotatingPieces()
    {
        var host = Play.Start("--scene", "lvl04").Do("wait 2", "look Wheel", "wait 1.5", "look WheelEdge", "look Wheel", "wait 1.5");
        Assert.Equal(-72f, Angle("Wheel/Mesh", 2), 2);

        host.Do("controller on", "look Turner", "wait 1.5", "swipe 0.5 0", "wait 2");
        Assert.Equal(-90f, Angle("Turner/Knob", 2), 2);
        Assert.Equal(90f, Angle("TurnerTable", 1), 2);

        // the target needs 0.3 of slide after the touch settles (the host's swipe lasts 0.1 s)
        host.Do("look Target", "wait 1.5", "swipe 0.6 0", "wait 2");
        Assert.Equal(90f, Angle("Target/Body", 2), 2);

        // a swipe inside the controller's dead zone leaves the lever
        host.Do("look Lever", "wait 1.5", "swipe 0.1 0", "wait 2");
        Assert.Null(GameSoundManager.Instance.OneShotAudioSource2D.lastOneShot);
        host.Do("swipe 0.5 0", "wait 0.3");
        Assert.Null(GameSoundManager.Instance.OneShotAudioSource2D.lastOneShot);
        host.Do("wait 2", "swipe 0.5 0", "wait 2"); // the same side again: nothing more
        Assert.Equal("SwitcherSfx", GameSoundManager.Instance.OneShotAudioSource2D.lastOneShot.name);
        Assert.Equal(1, GameSoundManager.Instance.OneShotAudioSource2D.oneShotCount);
        Assert.Equal(50f, Angle("Turntable", 1), 1f);
        Assert.True(Play.Find("Gate").activeSelf);
        host.Do("swipe -0.5 0", "wait 1");
        Assert.False(Play.Find("Gate").activeSelf);

        host.Do("key E", "wait 2");
        Assert.Equal(-45f, Angle("DebugForm", 2), 2);
        host.Do("key R", "wait 2", "key R", "wait 2");
        Assert.Equal(45f, Angle("DebugForm", 2), 2);
        // R pressed while E's step runs turns it back to where it began
        host.Do("key E 0.5", "key R 0.3", "wait 2");
        Assert.Equal(45f, Angle("DebugForm", 2), 2);

        // the wheel: looking away and back while it turns (0.5 s of dwell with the controller) starts no
        // second turn
        Play.Start("--scene", "lvl04").Do("controller on", "wait 2.5", "look Wheel", "wait 0.6", "look WheelEdge", "look Turner", "look WheelEdge", "wait 0.55", "look Wheel", "wait 2");
        Assert.Equal(-72f, Angle("Wheel/Mesh", 2), 2);
    }
}
