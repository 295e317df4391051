/*
 * Drives whole scenes through the `Play` helper, one frame at a time, and checks what each feature
 * of the game produces. Each test starts by loading a scene: index 0 for the menus, index 2 for
 * the voyage. It then feeds input, advances frames and asserts against game state and rendered
 * objects. `Play.Frames` returns the log text written during the frames it ran, and `Play.Output`
 * holds everything logged so far, so audio cues and messages are checked as strings. The passage
 * of time is measured in frames, and the tests treat 60 frames as one second.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>One test for each thing the game does.</summary>
public class GameTests
{
    /// <summary>
    /// Gathers the `Core` component from every object tagged "Core", whether that core is breaking
    /// or not.
    /// </summary>
    static IEnumerable<Core> Cores => GameObject.FindGameObjectsWithTag("Core").Select(c => c.GetComponent<Core>());

    [Fact]
    public void MenusLeadThroughTheGuideToTheSubmarineAndBack()
    {
        Play.Load(0);
        // The main menu is hidden first so that the `BackToMenu` click has something visible to
        // bring back.
        GameObject.Find("MainMenuPannel").SetActive(false);
        Play.Click("BackToMenu");
        Assert.True(Play.Shown("MainMenuPannel"));
        Play.Click("ApplicationStart");
        // The guide opens on its first page, and only one page is ever shown at a time.
        Assert.True(Play.Shown("PageGuide1") && !Play.Shown("PageGuide2"));
        Play.Click("NextPage");
        Assert.True(Play.Shown("PageGuide2") && !Play.Shown("PageGuide1"));
        Play.Click("PreviousPage");
        Assert.True(Play.Shown("PageGuide1") && !Play.Shown("PageGuide2"));
        Play.Click("ApplicationStart");
        GameMgr first = Play.Gm;
        Play.Tap("Escape");
        Play.Click("RestartLevel");
        // A restart must build a new instance rather than reuse the paused one, and it must leave
        // time running and the pause panel closed.
        Assert.NotSame(first, Play.Gm);
        Assert.Equal(1, Time.timeScale);
        Assert.False(Play.Shown("PausePannel"));
        Play.Click("BackToMenuScene");
        Assert.True(Play.Shown("MainMenuPannel"));
        bool quit = false;
        // Exiting is detected through the `Application.quitting` event, because no other state
        // shows it.
        Application.quitting += () => quit = true;
        Play.Click("ApplicationExit");
        Assert.True(quit);
    }

    [Fact]
    public void EscapePausesTheVoyageAndEveryTimerUntilResumed()
    {
        Play.Load(2);
        Play.Tap("Escape");
        Assert.True(Play.Shown("PausePannel"));
        float progress = Play.Gm.timeToWin;
        // 20 × 60 frames pass while paused, and neither a destruction message nor any progress may
        // appear.
        Assert.DoesNotContain("Distrutto", Play.Frames(20 * 60));
        Assert.Equal(progress, Play.Gm.timeToWin);
        Play.Tap("Escape");
        Assert.False(Play.Shown("PausePannel"));
        // Progress resumes as soon as Escape closes the pause panel.
        Assert.True(Play.Gm.timeToWin > progress);
        Play.Click("PauseGame");
        Play.Click("ResumeGame");
        Assert.False(Play.Shown("PausePannel"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void TheVoyageProgressesWithSpeedAndIsWonAtTheEnd()
    {
        Play.Load(2);
        Transform bar = GameObject.Find("ProgressBar").transform;
        float start = Play.Gm.timeToWin;
        Play.Frames(600);
        // 600 frames are 10 s, so progress rises by 10 / TimeToWinDefault × 0.6. The bar's x then
        // runs linearly from -8 at 0 to 8 at 1.
        Assert.Equal(start + 10f / Play.Gm.TimeToWinDefault * 0.6f, Play.Gm.timeToWin, 4);
        Assert.Equal(-8 + 16 * Play.Gm.timeToWin, bar.position.x, 3);
        // Progress is set just under 1, so the end is reached within the next 60 frames.
        Play.Gm.timeToWin = 0.9999f;
        Assert.Contains("WINNNN", Play.Frames(60));
        Assert.True(Play.Shown("WinPanel"));
        Assert.Equal(8, bar.position.x, 3);
    }

    [Fact]
    public void TwoCoresBreakAtOnceAndAThirdAfterItsTimeWithTheAlarmOfItsType()
    {
        Play.Load(2);
        // After the first frame exactly two cores are breaking. The rendered view must show the
        // same two by their IsBreaking state.
        Play.Frames(1);
        Assert.Equal(2, Play.Gm.BreakingCores.Count);
        Assert.Equal(2, Engine.View().Split('\n').Count(l => l.Contains("IsBreaking")));
        // The third break is due around the 5 s mark: the test checks that it has not happened 10
        // frames before and has happened 5 frames after.
        Play.Frames(5 * 60 - 10);
        Assert.Equal(2, Play.Gm.BreakingCores.Count);
        Play.Frames(15);
        Assert.Equal(3, Play.Gm.BreakingCores.Count);
        var alarms = new[] { "SteamAlarm", "WaterAlarm", "FireAlarm" };
        foreach (Module module in Play.Gm.BreakingCores.SelectMany(c => c.BreakingModules))
            Assert.Contains("[audio] Core: " + alarms[(int)module.type], Play.Output.ToString());
    }

    [Fact]
    public void LeftModulesAreDestroyedThenCoresSlowingTheVoyageUntilTheThirdRoomIsLost()
    {
        // With this seed both cores left are breaking when the third break is due.
        Play.Load(2, 0);
        // Destroyed modules appear after about 15 s. Lost cores then lower the submarine speed, to
        // 45 after one and 30 after two, and the "2cores" alarm line starts only after the second
        // loss.
        Assert.Contains("Distrutto Modulo", Play.Frames(15 * 60 + 10));
        Assert.True(Play.Shown("DestroyedModuleIcon"));
        Play.Until(() => Play.Gm.DestroyedCores == 1);
        Assert.Equal(45, Play.Gm.CurrentSubmarineSpeed);
        Play.Frames(1);
        Assert.Contains("Explode", Play.Line("ExplosionPart1"));
        Assert.DoesNotContain("2cores", Play.Line("AlarmBB"));
        Play.Until(() => Play.Gm.DestroyedCores == 2);
        Assert.Equal(30, Play.Gm.CurrentSubmarineSpeed);
        Play.Frames(1);
        Assert.Contains("2cores", Play.Line("AlarmBB"));
        Play.Until(() => Play.Shown("LosePanel"));
        Assert.Equal(3, Play.Gm.DestroyedCores);
        // The whole run until the lose panel appears must log no exception.
        Assert.DoesNotContain("[exception]", Play.Output.ToString());
    }

    [Fact]
    public void ALostRoomClosesSendsItsPlayersOutAndItsToolsBack()
    {
        Play.Load(2);
        Core core = null;
        // The lambda stores the match in `core`: the first breaking core that has no intact
        // modules left.
        Play.Until(() => (core = Play.Gm.BreakingCores.FirstOrDefault(c => c.Modules.Count == 0)) != null);
        Transform hammer = GameObject.Find("Hammer").transform;
        // Player and hammer are placed inside that room, offset from the core, so the test can see
        // what happens to each when the room is lost.
        Play.Player1.position = core.transform.position + new Vector3(2, -3);
        hammer.position = core.transform.position + new Vector3(-2, -3.7f);
        int lost = Play.Gm.DestroyedCores;
        Play.Until(() => core.BreakingModules.Count == 0);
        Play.Frames(2);
        // On loss the player is moved to the x of the room's `SpawnDir`.
        Assert.Equal(core.RoomController.SpawnDir.position.x, Play.Player1.position.x);
        Play.Frames(5 * 60 - 20);
        Assert.NotEqual(-1, hammer.position.x);
        Play.Frames(40);
        // About 5 s after the loss the hammer is back at x = -1, its starting place.
        Assert.Equal(-1, hammer.position.x);
        // The player then walks toward the core for 60 frames but must stay at least 3.49 away,
        // because the closed room blocks the way.
        Input.SetAxis("Horizontal1", Math.Sign(core.transform.position.x - Play.Player1.position.x));
        Play.Frames(60);
        Input.SetAxis("Horizontal1", 0);
        Assert.True(Math.Abs(Play.Player1.position.x - core.transform.position.x) >= 3.49f);
        Assert.Equal(lost + 1, Play.Gm.DestroyedCores);
    }

    [Fact]
    public void ToolsArePickedUpWithinReachAimedThrownAndReset()
    {
        Play.Load(2);
        Assert.StartsWith("Hammer (-1.00, 0.30) sprite=HammerSprite", Play.Line("Hammer"));
        Assert.StartsWith("Spanner (0.00, 0.30) sprite=SpannerSprite", Play.Line("Spanner"));
        Assert.StartsWith("Screwdriver (1.00, 0.30) sprite=ScrewdriverSprite", Play.Line("Screwdriver"));
        ThrowScript throwing = Play.Get<ThrowScript>("Player1");
        // Pressing Shoot far from every tool picks up nothing.
        Play.Tap("Shoot1");
        Assert.False(throwing.hasObj);
        Play.WalkTo(-1);
        Play.Tap("Shoot1");
        // Within reach, the hammer's sprite moves onto the carried tool, and the world hammer is
        // hidden.
        Assert.Contains("sprite=HammerSprite", Play.Line("CarriedTool"));
        Assert.False(Play.Shown("Hammer"));
        Assert.Contains("[audio] Player1: CatchHammer", Play.Output.ToString());
        // Holding Aim with the right stick to the right shows the arrow. Releasing Aim throws the
        // tool with a positive x velocity.
        Input.SetButton("Aim1", true);
        Input.SetAxis("HRight1", 1);
        Play.Frames(1);
        Assert.True(Play.Shown("DirectionalArrow"));
        Input.SetButton("Aim1", false);
        Assert.Contains("[audio] Player1: Throw", Play.Frames(1));
        Input.SetAxis("HRight1", 0);
        GameObject hammer = GameObject.Find("Hammer");
        Assert.True(hammer.GetComponent<Rigidbody2D>().velocity.x > 0);
        Assert.False(throwing.hasObj);
        // A tool moved far below the level is put back at y = 2 with its velocity cleared.
        hammer.transform.position = new Vector3(0, -6);
        Play.Frames(1);
        Assert.Equal(2, hammer.transform.position.y);
        Assert.True(hammer.GetComponent<Rigidbody2D>().velocity == Vector2.zero);
    }

    [Fact]
    public void SquareWithTheMatchingToolAtABreakingCoreStartsItsMinigame()
    {
        Play.Load(2);
        Module module = Play.Repair(ModuleType.Spanner);
        // A spanner repair opens the room's second minigame, index 1 (B).
        Assert.True(module.Core.RoomController.MiniGames[1].gameObject.activeSelf);
        Assert.True(Play.Shown("MiniGameB"));
        Assert.True(Play.Controller.isInMinigame);
    }

    [Fact]
    public void MinigameAIsWonByPressingTheShownButtonTheShownNumberOfTimes()
    {
        Play.Load(2);
        Module module = Play.Repair(ModuleType.Hammer);
        var game = (MiniGameA)module.Core.RoomController.MiniGames[0];
        // The input name comes from the shown sprite's name with "Button" replaced by the player
        // number "1".
        string button = game.KeyToPress.sprite.name.Replace("Button", "1");
        // The text reads "X" followed by a count. With "X3", for example, the loop taps twice,
        // expecting "X2" and then "X1", and the tap after the loop wins.
        for (int left = int.Parse(game.TextMesh.text.Substring(1)) - 1; left > 0; left--)
        {
            Play.Tap(button);
            Assert.Equal("X" + left, game.TextMesh.text);
        }
        Play.Tap(button);
        Play.AssertRepaired(module, game);
    }

    [Fact]
    public void MinigameBIsWonByStoppingTheMarkerAtTheChosenArea()
    {
        Play.Load(2);
        Module module = Play.Repair(ModuleType.Spanner);
        var game = (MiniGameB)module.Core.RoomController.MiniGames[1];
        var xs = new List<float>();
        // The marker is sampled for 120 frames. It must reach each side but never go more than 0.1
        // past it.
        for (int i = 0; i < 120; i++, Play.Frames(1))
            xs.Add(game.MovingArea.position.x);
        Assert.InRange(xs.Max(), game.RightSide.position.x, game.RightSide.position.x + 0.1f);
        Assert.InRange(xs.Min(), game.LeftSide.position.x - 0.1f, game.LeftSide.position.x);
        Transform stop = Play.StopArea(game);
        // Jump is pressed only once the marker is within 0.1 of the chosen stop area.
        Play.Until(() => Math.Abs(game.MovingArea.position.x - stop.position.x) < 0.1f);
        Play.Tap("Jump1");
        Play.AssertRepaired(module, game);
    }

    [Fact]
    public void MinigameCIsWonByEnteringTheShownArrows()
    {
        Play.Load(2);
        Module module = Play.Repair(ModuleType.ScrewDriver);
        var game = (MiniGameC)module.Core.RoomController.MiniGames[2];
        // The arrow names are copied to a list first, because entering arrows may change the
        // pattern while it is being read.
        foreach (string arrow in game.spritesRenderPattern.Select(t => t.GetComponent<SpriteRenderer>().sprite.name).ToList())
            Play.Arrow(arrow, false);
        Play.AssertRepaired(module, game);
    }

    [Fact]
    public void AMinigameNotFinishedInTimeFailsAndFreesThePlayer()
    {
        Play.Load(2);
        Module module = Play.Repair(ModuleType.Spanner);
        MiniGame game = module.Core.RoomController.MiniGames[1];
        // The minigame is still open 10 frames before the 5 s limit and fails by 10 frames after
        // it.
        Play.Frames(5 * 60 - 10);
        Assert.True(game.gameObject.activeSelf);
        Play.Frames(10);
        Play.AssertFailed(module, game);
    }

    [Fact]
    public void PlayersWalkJumpAndClimbTheStairs()
    {
        Play.Load(2);
        Input.SetAxis("Horizontal1", -1);
        Play.Frames(30);
        // 30 frames of walking left reach x = -5.5, with the sprite flipped to face left.
        Assert.Equal(-5.5f, Play.Player1.position.x, 2);
        Assert.Contains("IsWalking sprite=Player1 flipX", Play.Line("Player1"));
        Input.SetAxis("Horizontal1", 0);
        Play.Tap("Jump1");
        Assert.Contains("[audio] Player1: Jump", Play.Output.ToString());
        Play.Frames(10);
        Assert.True(Play.Player1.position.y > 1.5f);
        // A second jump in mid-air, or during the frame just after it, must not play the jump cue.
        Assert.DoesNotContain("Jump", Play.Frames(1) + Play.Tap("Jump1"));
        Assert.Contains("[audio] Player1: Land", Play.Frames(90));
        Assert.Equal(-5.5f, Play.Player1.position.x, 2);

        Play.WalkTo(6);
        Play.Tap("Jump1");
        Play.Frames(10);
        Input.SetButton("Jump1", true);
        Play.Frames(1);
        Input.SetButton("Jump1", false);
        Assert.True(Play.Controller.OnStairs);
        // Holding down for 240 frames must bring the player back to y ≈ 1 at the foot of the
        // stairs. Holding up for 30 frames must raise the player by more than 1.
        foreach (int vertical in new[] { -1, 1, -1, 1, -1 })
        {
            float y = Play.Player1.position.y;
            Input.SetAxis("Vertical1", vertical);
            Play.Frames(vertical < 0 ? 240 : 30);
            Assert.True(vertical < 0 ? Math.Abs(Play.Player1.position.y - 1) < 0.01f : Play.Player1.position.y > y + 1);
        }
        Input.SetAxis("Vertical1", 0);
        Play.WalkTo(8);
        Assert.False(Play.Controller.OnStairs);
        Input.SetAxis("Horizontal1", 1);
        Play.Frames(1);
        Play.Tap("Jump1");
        // A jump while walking right gives an x velocity of 6 × cos 60° = 3.
        Assert.Equal(6 * Mathf.Cos(60 * Mathf.Deg2Rad), Play.Controller.rb2d.velocity.x, 3);
    }

    [Fact]
    public void TheCameraFollowsZoomsAndShakesOnceAfterALostCore()
    {
        Play.Load(2);
        Transform cam = GameObject.Find("Camera").transform;
        Camera view = cam.GetComponent<Camera>();
        Play.Player1.position = new Vector3(-20, 1);
        Play.Frames(120);
        // With both players far apart the camera's x settles at -8.5.
        Assert.Equal(-8.5f, cam.position.x, 2);
        Assert.Equal(10, view.orthographicSize);
        GameObject.Find("Player2").transform.position = new Vector3(20, 1);
        Play.Frames(1);
        // The orthographic size grows with the distance between the players, 16 at ±20, and stops
        // at 17.
        Assert.Equal(16, view.orthographicSize, 3);
        GameObject.Find("Player2").transform.position = new Vector3(30, 1);
        Play.Frames(1);
        Assert.Equal(17, view.orthographicSize);

        Play.Load(2);
        cam = GameObject.Find("Camera").transform;
        // The idle shake is switched off, so any offset of the camera can only come from the lost
        // core.
        cam.GetComponent<CameraShake>().EnableOutOfContextShake = false;
        Play.Until(() => Play.Gm.DestroyedCores == 1);
        Play.Frames(1);
        Assert.NotEqual(new Vector2(0, 1), (Vector2)cam.position);
        Play.Frames(40);
        // After 40 frames the shake must be over, and the camera stays exactly at (0, 1) for 120
        // frames.
        for (int i = 0; i < 120; i++, Play.Frames(1))
            Assert.True((Vector2)cam.position == new Vector2(0, 1));
    }

    [Fact]
    public void AmbientClipsPlayAfterRandomTimesBetweenTheBounds()
    {
        Play.Load(2);
        // The list starts at frame 0, so the first gap is measured from the load.
        var beats = new List<int> { 0 };
        for (int frame = 1; frame <= 60 * 60; frame++)
            if (Play.Frames(1).Contains("[audio] AmbientSounds: "))
                beats.Add(frame);
        Assert.True(beats.Count >= 5);
        for (int i = 1; i < beats.Count; i++)
            Assert.InRange(beats[i] - beats[i - 1], 5 * 60 - 1, 15 * 60 + 1);
    }

    [Fact]
    public void APartOfTheExplosionHidesOnceInIdle2()
    {
        Play.Load(2);
        Play.Until(() => Play.Gm.DestroyedCores == 1);
        // The lost core is the one with neither intact nor breaking modules.
        Transform explosion = Cores.First(c => c.Modules.Count + c.BreakingModules.Count == 0).transform.Find("Explosion");
        Play.Frames(1);
        // Forcing the first part of the explosion into Idle2 must hide that part only. The second
        // part stays active.
        explosion.GetChild(0).GetComponent<Animator>().Play("Idle2");
        Play.Frames(1);
        Assert.False(explosion.GetChild(0).gameObject.activeSelf);
        Assert.True(explosion.GetChild(1).gameObject.activeSelf);
    }

    [Fact]
    public void NMovesPlayerOneThroughTheTestPositions()
    {
        Play.Load(2);
        GameObject[] positions = GameObject.FindGameObjectsWithTag("TestPosition");
        // The first tap goes to `positions[1]`. After `positions.Length` taps the player wraps
        // back to `positions[0]`, which relies on the order that `FindGameObjectsWithTag` returns.
        Play.Tap("N");
        Assert.Equal(positions[1].transform.position.x, Play.Player1.position.x);
        for (int i = 2; i <= positions.Length; i++)
            Play.Tap("N");
        Assert.Equal(positions[0].transform.position.x, Play.Player1.position.x);
    }

    [Fact]
    public void EachPlayersIndicatorShowsItsOwnSprite()
    {
        Play.Load(2);
        // Each indicator sits 2.5 above its player's start, at x = ∓3, and shows its own sprite.
        Assert.Contains("Indicator (-3.00, 2.50) sprite=P1Indicator", Engine.View());
        Assert.Contains("Indicator (3.00, 2.50) sprite=P2Indicator", Engine.View());
    }
}
