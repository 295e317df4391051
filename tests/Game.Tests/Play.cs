using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's state is static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the example's own scenes through the stand-in's input and frames, as a player would.</summary>
static class Play
{
    static readonly string[] Buttons = { "Jump1", "Shoot1", "Aim1", "Square1", "Catch1", "Escape", "Space", "N" };
    static readonly string[] Axes = { "Horizontal1", "Vertical1", "HRight1", "VRight1", "ArrowH1", "ArrowV1" };
    public static StringWriter Output;

    /// <summary>The tools' names, in the order of their types.</summary>
    public static readonly string[] Tools = { "Hammer", "Spanner", "Screwdriver" };

    public static GameMgr Gm => Get<GameMgr>("GameMgr");
    public static Transform Player1 => GameObject.Find("Player1").transform;
    public static PlayerController Controller => Get<PlayerController>("Player1");

    /// <summary>Loads a scene with nothing held, time running and chance seeded.</summary>
    public static void Load(int scene, int seed = 1)
    {
        Console.SetOut(Output = new StringWriter());
        foreach (string button in Buttons)
            Input.SetButton(button, false);
        foreach (string axis in Axes)
            Input.SetAxis(axis, 0);
        Time.timeScale = 1;
        UnityEngine.Random.InitState(seed);
        Engine.BuildScene = Scenes.Build;
        SceneManager.LoadScene(scene);
        Engine.Frame();
    }

    /// <summary>Runs that many frames and returns what they printed.</summary>
    public static string Frames(int count)
    {
        int start = Output.GetStringBuilder().Length;
        for (int i = 0; i < count; i++)
            Engine.Frame();
        return Output.GetStringBuilder().ToString(start, Output.GetStringBuilder().Length - start);
    }

    /// <summary>Runs frames until the condition holds, two minutes of game time at the most.</summary>
    public static void Until(Func<bool> condition)
    {
        for (int i = 0; i < 3600 * 2 && !condition(); i++)
            Engine.Frame();
        Assert.True(condition());
    }

    /// <summary>Holds a button for one frame and lets go of it for another; returns what they printed.</summary>
    public static string Tap(string button)
    {
        Input.SetButton(button, true);
        string printed = Frames(1);
        Input.SetButton(button, false);
        return printed + Frames(1);
    }

    public static void Click(string method) => GameObject.Find("UIManager").SendMessage(method);

    public static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    /// <summary>The first line of the scene's text view that shows an object of that name, or null.</summary>
    public static string Line(string name) => Engine.View().Split('\n').FirstOrDefault(l => l.TrimStart().StartsWith(name + " ("));

    public static bool Shown(string name) => Line(name) != null;

    /// <summary>
    /// Waits for a module of that type to break, carries the matching tool to its core with player
    /// one and presses Square there.
    /// </summary>
    public static Module Repair(ModuleType type)
    {
        Module module = null;
        Until(() => (module = Gm.BreakingCores.SelectMany(c => c.BreakingModules).FirstOrDefault(m => m.type == type)) != null);
        WalkTo(GameObject.Find(Tools[(int)type]).transform.position.x);
        Tap("Shoot1");
        WalkTo(module.Core.transform.position.x);
        Tap("Square1");
        return module;
    }

    /// <summary>Walks player one with the stick until its x passes the target.</summary>
    public static void WalkTo(float x)
    {
        Input.SetAxis("Horizontal1", Math.Sign(x - Player1.position.x));
        for (float start = Player1.position.x; (Player1.position.x - x) * (start - x) > 0;)
            Frames(1);
        Input.SetAxis("Horizontal1", 0);
    }

    /// <summary>Moves the arrow stick as the sprite shows, or the opposite way, and back, easing in and out as a key does.</summary>
    public static void Arrow(string sprite, bool opposite)
    {
        string axis = sprite == "ArrowUp" || sprite == "ArrowDown" ? "ArrowV1" : "ArrowH1";
        int sign = (sprite == "ArrowUp" || sprite == "ArrowLeft") != opposite ? -1 : 1;
        foreach (float value in new[] { .5f, 1, .05f, 0 })
        {
            Input.SetAxis(axis, sign * value);
            Frames(1);
        }
    }

    public static void AssertRepaired(Module module, MiniGame game)
    {
        Assert.False(game.gameObject.activeSelf);
        Assert.False(module.IsBreaking);
        Assert.Contains(module, module.Core.Modules);
        Assert.False(Controller.isInMinigame);
        Assert.Contains("[audio] Core: MinigameWin", Output.ToString());
    }

    public static void AssertFailed(Module module, MiniGame game)
    {
        Assert.False(game.gameObject.activeSelf);
        Assert.DoesNotContain(module, module.Core.Modules.Concat(module.Core.BreakingModules));
        Assert.False(Controller.isInMinigame);
        Assert.Contains("Distrutto Modulo " + module.gameObject.name, Output.ToString());
        Assert.Contains("[audio] Core: MinigameFail", Output.ToString());
    }

    /// <summary>The stop area that the bar's sprite shows.</summary>
    public static Transform StopArea(MiniGameB game) =>
        game.StoppingAreas[Array.IndexOf(new[] { "BarLeft", "BarMiddle", "BarRight" }, game.MainBar.sprite.name)];
}
