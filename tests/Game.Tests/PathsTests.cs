using System;
using UnityEngine;
using Xunit;

// Moving paths and splines, hazards and creatures, the cutscene and trigger zones (J18, J19, J24,
// J25), played in level 6: its movers left of the start, its creatures and saws right of it.
public class PathsTests
{
    static Host Level()
    {
        return Play.Start("--scene", "lvl06").Do("wait 2");
    }

    static T Get<T>(string path) where T : Component
    {
        return Play.Find(path).GetComponent<T>();
    }

    static Vector3 At(string path)
    {
        return Play.Find(path).transform.position;
    }

    // J18: platforms follow and loop, one waits at a gate, one sees a crate ahead and stays; the giant
    // comes when looked at; the switch starts its movers (the stopped platform hides its unfed input
    // line) and unlocks when all have stopped; the reverse zone turns its platform back; walking onto
    // Pad2 starts the set piece and lifts the gate, and the waiting platform goes on.
    [Fact]
    public void PathsLoopStopAtBlocksAndAreStartedReversedAndShown()
    {
        var host = Level();
        Assert.True(At("LoopPlatform").z > 13.5f);
        Assert.False(Get<MovementPathScript>("BlockedPlatform").CanMove);
        Assert.Equal(13.1f, At("BlockedPlatform").z, 1);
        // the look-ahead keeps a platform from setting off into the crate 1.5 ahead
        Assert.False(Get<MovementPathScript>("CratePlatform").CanMove);
        Assert.Equal(8f, At("CratePlatform").z, 1);

        host.Do("look GiantTrigger", "wait 0.5");
        Assert.True(At("LoopPlatform").z < 13.5f);
        Assert.True(Play.Find("Giant/GiantShadow").activeInHierarchy);
        Assert.True(At("Giant").x < -10f);
        Assert.False(Play.Find("GiantTrigger").activeSelf);

        host.Do("controller on", "look Switch", "wait 1.5", "swipe 0.5 0");
        var switcher = Get<Switcher>("Switch");
        Assert.False(switcher.canSwitch);
        Assert.True(Get<MovementPathScript>("SwitchPlatform").CanMove);
        float farthest = 0;
        for (int i = 0; i < 31; i++)
        {
            host.Do("wait 0.1");
            farthest = Math.Max(farthest, At("ReversePlatform").z);
        }
        Assert.True(farthest < 12.6f);
        Assert.True(switcher.canSwitch);
        Assert.Equal(6f, At("SwitchMover").z, 3);
        Assert.Equal(-20f, At("SwitchPlatform").x, 1);
        Assert.False(Get<MeshRenderer>("SwitchPlatform/Lines/LineOpen").enabled);
        Assert.True(Get<MeshRenderer>("SwitchPlatform/Lines/LineFed").enabled);

        host.Do("look Pads/Pad2", "wait 2");
        Assert.True(Get<Animator>("Bridge").enabled);
        Assert.False(Get<Rigidbody>("Rock").isKinematic);
        Assert.True(Play.Find("Ruins").activeSelf);
        Assert.True(At("Boulder").z > 14f);
        Assert.True(At("Gate").y > 2f);
        host.Do("look Gate", "wait 2.5");
        Assert.Equal(20f, At("BlockedPlatform").z, 1);
    }

    // J19: the freezer hums, a creature sleeps; the saw breaks the platform, which comes back, and a
    // rock, and a blocker stops the other saw; the creature walks, turns at its path's end, comes back, attacks
    // the player on Pad6 and kills: game over 5 s later; the blocker is held on its rail.
    [Fact]
    public void CreaturesPatrolAndAttackSawsBreakPlatformsAndFreezersHum()
    {
        var host = Level();
        AudioSource hum = Get<AudioSource>("Freezer");
        Assert.True(hum.isPlaying);
        Assert.Equal("MagneticSoundLoop", hum.clip.name);
        Assert.Equal("GonGonSleeping", Play.Find("SleepingCreature").GetComponents<AudioSource>()[0].clip.name);
        Assert.True(Play.Find("SleepingCreature/Zzz").activeSelf);
        Assert.Equal(new Vector3(26, 1, -4), At("SleepingCreature"));

        Assert.False(Play.Find("SawPlatform/Graph").activeSelf);
        Assert.True(Play.Find("SawPlatform/FX").activeSelf);
        Assert.Null(Play.Find("SawRock"));
        Assert.True(Play.Find("BlockedSaw/Sparks").activeSelf);
        Assert.True(Get<KillEnemy>("BlockedSaw").blocked);
        host.Do("wait 0.5");
        Assert.True(Play.Find("SawPlatform/Graph").activeSelf);
        Assert.False(Play.Find("SawPlatform/FX").activeSelf);
        Assert.True(Get<BoxCollider>("SawPlatform").enabled);


        Assert.Equal(2f, At("Creature").z, 0);
        host.Do("wait 2.5");
        Assert.Equal(6f, At("Creature").z, 3);
        Assert.Equal(180f, Play.Find("Creature").transform.eulerAngles.y, 0);
        host.Do("look Pads/Pad6", "wait 2");
        Assert.True(At("Creature").z < 6f);
        Assert.True(InputsManager.InputsEnabled);
        host.Do("wait 1");
        Assert.False(InputsManager.InputsEnabled);
        Assert.True(Get<Animator>("Creature").GetBool("Attacking"));
        Assert.Equal("GonGon", Get<AudioSource>("GonGons").lastOneShot.name);
        host.Do("wait 5");
        Assert.True(InGameMenuManager.GameIsOver);

        // from Pad6, the blocker is held on its rail
        Assert.DoesNotContain("Exception", Level().Output("look Pads/Pad6", "wait 3", "look SawBlocker", "wait 2"));
    }

    // J19: a creature switched off in the middle of its turn ends the half turn when switched on again.
    [Fact]
    public void CreatureSwitchedOffMidTurnEndsItsHalfTurn()
    {
        var host = Level();
        Get<EnemyBehavior>("Creature").timeToWait = 1;
        host.Do("wait 2.9");
        Play.Find("Creature").SetActive(false);
        host.Do("wait 0.1");
        Play.Find("Creature").SetActive(true);
        host.Do("wait 2");
        Assert.Equal(180f, Play.Find("Creature").transform.eulerAngles.y, 0);
    }

    // TriggerSpline: a left pull does nothing before the first right one; after it the movers run back.
    // MergedPiece counts the movers joining their places.
    [Fact]
    public void SwitchRunsItsMoversBackOnlyAfterAFirstRightPull()
    {
        var host = Level().Do("controller on", "look Switch", "wait 1.5", "swipe -0.5 0", "wait 0.5");
        Assert.Equal(2f, At("SwitchMover").z, 3);
        Assert.False(Get<MovementPathScript>("SwitchPlatform").CanMove);

        // J21: the movers join their places one by one; the merged effect shows at the last
        host.Do("swipe 0.5 0", "wait 1.5");
        Assert.Equal(6f, At("SwitchMover").z, 3);
        Assert.False(Play.Find("MergedPiece/MergedEffect").activeSelf);
        host.Do("wait 2");
        Assert.True(Play.Find("MergedPiece/MergedEffect").activeSelf);

        host.Do("swipe -0.5 0", "wait 3.5");
        Assert.Equal(2f, At("SwitchMover").z, 3);
        Assert.Equal(-14f, At("SwitchPlatform").x, 1);
        Assert.True(Get<Switcher>("Switch").canSwitch);
    }

    // J24: a pull of the lever takes the player to the cutscene pad, moves the path and stops the
    // freezer, then brings the player back to Pad1 with inputs on.
    [Fact]
    public void CutsceneShowsThePathAndFreezerThenBringsThePlayerBack()
    {
        var host = Level().Do("controller on", "look CutSceneSwitch", "wait 1.5", "swipe 0.5 0", "wait 0.3");
        Assert.False(InputsManager.InputsEnabled);
        Assert.Equal("CutScenePad", MainCharacterBase.Instance.transform.parent.name);
        Assert.True(Play.Find("CutSceneLight").activeSelf);
        Assert.True(Get<AudioSource>("Freezer").isPlaying);

        host.Do("wait 2.2");
        Assert.True(Get<MovementPathScript>("CutScenePlatform").CanMove);
        Assert.False(Get<AudioSource>("Freezer").isPlaying);
        Assert.False(Play.Find("Freezer/Magnet").activeSelf);

        host.Do("wait 2.5");
        Assert.Equal("Pad1", MainCharacterBase.Instance.transform.parent.name);
        Assert.True(InputsManager.InputsEnabled);
        Assert.False(TeleportPointsManager.isCutsceneEvent);
        Assert.Equal(-12f, At("CutScenePlatform").x, 1);
    }

    // J25: the set piece's boulder rolls through the sound zone, which sounds once; on Pad3 the zones
    // hide scenery, swap rooms and meshes, and fire their event (the giant goes).
    [Fact]
    public void ZonesHideShowPlayAndFireWhenEntered()
    {
        var host = Level().Do("look GiantTrigger", "look Pads/Pad2", "wait 2");
        Assert.Equal("Rumble", Get<AudioSource>("SoundZone").lastOneShot.name);
        Assert.True(Play.Find("Scenery").activeSelf);
        Assert.True(Play.Find("Giant").activeSelf);

        host.Do("look Pads/Pad3", "wait 2");
        Assert.False(Play.Find("Scenery").activeSelf);
        Assert.True(Play.Find("FarRoom").activeSelf);
        Assert.False(Play.Find("NearRoom").activeSelf);
        Assert.True(Get<MeshRenderer>("FarWall").enabled);
        Assert.False(Get<MeshRenderer>("NearWall").enabled);
        Assert.False(Play.Find("Giant").activeSelf);

        Play.Find("Boulder").transform.position = At("SoundZone"); // in again: no second sound
        host.Do("wait 0.1");
        Assert.Equal(1, Get<AudioSource>("SoundZone").oneShotCount);
    }
}
