/*
 * Checks the rules that repairs, minigames, the end of the game and the idle shake depend on,
 * including the branches where they must not happen. Every case reloads scene 2 through `Play` and
 * drives it with simulated input, one frame at a time.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>The rules and branches that the game rests on.</summary>
public class RuleTests
{
    [Fact]
    public void RepairStartsOnlyWithTheMatchingToolAndNotWhileInAMinigame()
    {
        // The matching tool thrown away on the way, then a wrong tool (a centred stick throws nothing).
        foreach (int wrong in new[] { 0, 1 })
        {
            Play.Load(2);
            Module module = Play.Gm.BreakingCores[0].BreakingModules[0];
            // `Play.Tools` is indexed by `(type + wrong) % 3`: `wrong` = 0 fetches the matching
            // tool, and 1 fetches the next, wrong one. The stick value `wrong - 1` throws the
            // matching tool to the left.
            Play.WalkTo(GameObject.Find(Play.Tools[((int)module.type + wrong) % 3]).transform.position.x);
            Play.Tap("Shoot1");
            Input.SetAxis("HRight1", wrong - 1);
            Play.Tap("Aim1");
            Input.SetAxis("HRight1", 0);
            Play.WalkTo(module.Core.transform.position.x);
            Play.Tap("Square1");
            // In both cases Square at the core must open no minigame.
            Assert.DoesNotContain("MiniGame", Engine.View());
            Assert.False(Play.Controller.isInMinigame);
        }

        // Square held on during a minigame must not start it again: it still times out.
        Play.Load(2);
        Module repaired = Play.Repair(ModuleType.Spanner);
        Input.SetButton("Square1", true);
        // Square is held down for the full 5 s limit, and the minigame must still fail when the
        // limit runs out.
        Play.Frames(5 * 60);
        Input.SetButton("Square1", false);
        Play.AssertFailed(repaired, repaired.Core.RoomController.MiniGames[1]);
    }

    [Fact]
    public void MinigamesFailOnASlowPressAMissOrAWrongArrow()
    {
        Play.Load(2);
        Module module = Play.Repair(ModuleType.Hammer);
        // 62 frames with no press is too slow for minigame A.
        Play.Frames(62);
        Play.AssertFailed(module, module.Core.RoomController.MiniGames[0]);

        Play.Load(2);
        module = Play.Repair(ModuleType.Spanner);
        var b = (MiniGameB)module.Core.RoomController.MiniGames[1];
        // Jump is pressed only once the marker is more than 1 away from the stop area.
        Play.Until(() => Math.Abs(b.MovingArea.position.x - Play.StopArea(b).position.x) > 1);
        Play.Tap("Jump1");
        Play.AssertFailed(module, b);

        Play.Load(2);
        module = Play.Repair(ModuleType.ScrewDriver);
        var c = (MiniGameC)module.Core.RoomController.MiniGames[2];
        // The `true` flag makes the first arrow wrong, where the winning test passes `false`.
        Play.Arrow(c.spritesRenderPattern[0].GetComponent<SpriteRenderer>().sprite.name, true);
        Play.AssertFailed(module, c);
    }

    [Fact]
    public void SpaceEndsTheGameAtAnyTimeAndEscapeThenDoesNothing()
    {
        Play.Load(2);
        Play.Tap("Space");
        // Space shows the lose panel at once. Escape then opens no pause panel, and progress stays
        // fixed.
        Assert.True(Play.Shown("LosePanel"));
        float progress = Play.Gm.timeToWin;
        Play.Tap("Escape");
        Assert.False(Play.Shown("PausePannel"));
        Play.Frames(60);
        Assert.Equal(progress, Play.Gm.timeToWin);
    }

    [Fact]
    public void TheIdleShakeRunsOnlyWhenSwitchedOn()
    {
        foreach (bool on in new[] { false, true })
        {
            Play.Load(2);
            Transform cam = GameObject.Find("Camera").transform;
            cam.GetComponent<CameraShake>().EnableOutOfContextShake = on;
            bool moved = false;
            // The camera is checked before each frame advance, and any step off (0, 1) during 15 s
            // counts as movement.
            for (int i = 0; i < 15 * 60; i++, Play.Frames(1))
                moved |= (Vector2)cam.position != new Vector2(0, 1);
            Assert.Equal(on, moved);
        }
    }
}
