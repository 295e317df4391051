using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;

/// <summary>
/// The game's three scenes built in code, laid out and with the scripts' fields set as Unity's
/// editor held them. Sprites and clips are blank placeholders named after what they stand for.
/// </summary>
public static class Scenes
{
    public static void Build(int buildIndex)
    {
        switch (buildIndex)
        {
            case 0: Menu(); break;
            case 1: Guide(); break;
            case 2: Submarine(); break;
        }
    }

    static void Menu()
    {
        UIManager ui = Obj("UIManager").AddComponent<UIManager>();
        ui.MainMenuPannel = Obj("MainMenuPannel", ui.transform);
    }

    static void Guide()
    {
        UIManager ui = Obj("UIManager").AddComponent<UIManager>();
        ui.PageGuide1 = Obj("PageGuide1", ui.transform);
        ui.PageGuide2 = Obj("PageGuide2", ui.transform);
        ui.PageGuide2.SetActive(false);
    }

    /// <summary>
    /// The floor is at y 0. Two rooms lie on each side of a hall around x 0 that holds the players'
    /// start, the tool racks and the stairs.
    /// </summary>
    static void Submarine()
    {
        Box(Obj("Floor", null, 0, -1, "Ground"), 80, 2);

        UIManager ui = Obj("UIManager").AddComponent<UIManager>();
        ui.PausePannel = Obj("PausePannel", ui.transform);
        ui.WinPanel = Obj("WinPanel", ui.transform);
        ui.LosePanel = Obj("LosePanel", ui.transform);
        foreach (GameObject panel in new[] { ui.PausePannel, ui.WinPanel, ui.LosePanel })
            panel.SetActive(false);

        GameMgr gm = Obj("GameMgr").AddComponent<GameMgr>();
        gm.UIManager = ui;
        gm.TimeToWinDefault = 300;
        gm.StartingSubmarineSpeed = 60;
        gm.ThirdBreakingTimeDefault = 5;
        gm.BreakingTimeDefault = 15;
        gm.HammerPos = Obj("HammerRack", null, -1, 0.3f).transform;
        gm.SpannerPos = Obj("SpannerRack", null, 0, 0.3f).transform;
        gm.ScrewdriverPos = Obj("ScrewdriverRack", null, 1, 0.3f).transform;
        gm.HammerSprite = new Sprite("HammerSprite");
        gm.SpannerSprite = new Sprite("SpannerSprite");
        gm.ScrewdriverSprite = new Sprite("ScrewdriverSprite");
        gm.ToolPrefab = Engine.Prefab("Tool");
        gm.ToolPrefab.tag = "Tool";
        Tool tool = gm.ToolPrefab.AddComponent<Tool>();
        tool.MinRangeLife = 1;
        tool.MaxRangeLife = 5;
        tool.RespawnToolTimeDefault = 5;
        Look(gm.ToolPrefab, null);
        gm.ToolPrefab.AddComponent<Rigidbody2D>();
        Box(gm.ToolPrefab, 0.6f, 0.6f);

        GameObject icon = Engine.Prefab("DestroyedModuleIcon");
        Look(icon, "DestroyedModuleIcon");
        GameObject explosion = Engine.Prefab("Explosion");
        for (int i = 1; i <= 2; i++)
        {
            GameObject part = Obj("ExplosionPart" + i, explosion.transform);
            Look(part, "Explosion" + i);
            part.AddComponent<Animator>();
            part.AddComponent<ExplosionBehaviour>();
        }
        float[] roomX = { -24, -14, 14, 24 };
        for (int i = 0; i < roomX.Length; i++)
            Room("Room" + (i + 1), roomX[i], icon, explosion);

        Transform p1 = Player(P.one, -3), p2 = Player(P.two, 3);
        p1.gameObject.AddComponent<MoveTest>();
        Box(Obj("Stairs", null, 6, 5), 1, 10, true).gameObject.AddComponent<Stairs>();
        ResetTool reset = Obj("ResetTool", null, 0, -6).AddComponent<ResetTool>();
        Box(reset.gameObject, 100, 4, true);
        reset.ToolReset = Obj("ToolReset", null, 0, 2).transform;

        GameObject cam = Obj("Camera", null, 0, 1, "MainCamera");
        cam.transform.position = new Vector3(0, 1, -10);
        cam.AddComponent<Camera>().orthographicSize = 10;
        CameraBehaviour follow = cam.AddComponent<CameraBehaviour>();
        follow.P1 = p1;
        follow.P2 = p2;
        CameraShake shake = cam.AddComponent<CameraShake>();
        shake.gm = gm;
        shake.ShakeTime = 0.5f;
        shake.ShakeAmount = 0.3f;
        shake.EnableOutOfContextShake = true;
        shake.NormalShakeTime = 10;
        shake.NormalShakeDuration = 0.5f;
        shake.NormalShakeRandomRange = 5;

        GameObject alarm = Obj("AlarmBB", null, 0, 9);
        alarm.AddComponent<Animator>();
        alarm.AddComponent<AlarmBB>().gm = gm;
        GameObject ambient = Obj("AmbientSounds");
        ambient.AddComponent<AudioSource>();
        AmbientSounds sounds = ambient.AddComponent<AmbientSounds>();
        sounds.ambientClips = Clips("Creak", "Bubbles", "Whale");
        sounds.minRandomTime = 5;
        sounds.maxRandomTime = 15;
        GameObject bar = Obj("ProgressBar", null, -8, 10);
        Look(bar, "Submarine");
        SliderWinBar slider = bar.AddComponent<SliderWinBar>();
        slider.GameManager = gm;
        slider.A = Obj("ProgressStart", null, -8, 10);
        slider.B = Obj("ProgressEnd", null, 8, 10);
    }

    /// <summary>A room 6 wide and 8 high; its core's trigger covers a player jumping at it.</summary>
    static void Room(string name, float x, GameObject icon, GameObject explosion)
    {
        GameObject room = Obj(name, null, x, 4);
        RoomController rc = room.AddComponent<RoomController>();
        rc.BoxRoomCollider2D = Box(room, 6, 8, true);
        rc.Dir = x < 0 ? SpawnDirection.Right : SpawnDirection.Left;
        rc.SpawnDir = Obj("SpawnDir", room.transform, 0, -3).transform;
        GameObject handler = Obj("CollisionHandler", room.transform);
        handler.AddComponent<CollisionHandler>();
        Box(handler, 6, 8, true);

        MiniGameA a = Obj("MiniGameA", room.transform, 0, 2).AddComponent<MiniGameA>();
        a.Sprites = new[] { new Sprite("JumpButton"), new Sprite("CatchButton"), new Sprite("SquareButton") };
        a.KeyPressPermanenceTime = 1;
        a.MinTimes = 2;
        a.MaxTimes = 5;
        a.KeyToPress = Look(Obj("KeyToPress", a.transform), null);
        a.TextMesh = Obj("Times", a.transform, 1, 0).AddComponent<TextMeshPro>();

        MiniGameB b = Obj("MiniGameB", room.transform, 0, 2).AddComponent<MiniGameB>();
        b.BarSprites = new[] { new Sprite("BarLeft"), new Sprite("BarMiddle"), new Sprite("BarRight") };
        b.StoppingAreas = new[] { -1.5f, 0, 1.5f }.Select(sx => Obj("StopArea", b.transform, sx, 0).transform).ToArray();
        b.Speed = 4;
        b.MainBar = Look(Obj("MainBar", b.transform), null);
        b.MovingArea = Obj("MovingArea", b.transform).transform;
        Look(b.MovingArea.gameObject, "Marker");
        b.LeftSide = Obj("LeftSide", b.transform, -2, 0).transform;
        b.RightSide = Obj("RightSide", b.transform, 2, 0).transform;
        b.CorrectDistance = 0.3f;

        MiniGameC c = Obj("MiniGameC", room.transform, 0, 2).AddComponent<MiniGameC>();
        c.spritesRenderPattern = new[] { -1f, 0, 1 }.Select(sx => Look(Obj("Arrow", c.transform, sx, 0), null).transform).ToList();
        c.Top = new Sprite("ArrowUp");
        c.Bot = new Sprite("ArrowDown");
        c.Left = new Sprite("ArrowLeft");
        c.Right = new Sprite("ArrowRight");
        rc.MiniGames = new List<MiniGame> { a, b, c };
        foreach (MiniGame miniGame in rc.MiniGames)
        {
            miniGame.MiniGameDurationDefault = 5;
            miniGame.gameObject.SetActive(false);
        }

        Core core = Obj("Core", room.transform, 0, 0, "Core").AddComponent<Core>();
        Box(core.gameObject, 2, 8, true);
        core.gameObject.AddComponent<AudioSource>();
        core.FireAlarm = new AudioClip("FireAlarm", 2);
        core.SteamAlarm = new AudioClip("SteamAlarm", 2);
        core.WaterAlarm = new AudioClip("WaterAlarm", 2);
        core.MinigameFails = Clips("MinigameFail");
        core.MinigameWins = Clips("MinigameWin");
        core.CoreDestroy = new AudioClip("CoreDestroy", 2);
        core.DestroyedModuleIcon = icon;
        core.Explosion = explosion;
        foreach (ModuleType type in new[] { ModuleType.Hammer, ModuleType.Spanner, ModuleType.ScrewDriver })
        {
            GameObject part = Obj("Module" + type, core.transform, (int)type - 1, 1);
            Module module = part.AddComponent<Module>();
            module.type = type;
            module.Core = core;
            module.ModuleAnimator = part.AddComponent<Animator>();
            module.SpriteRenderer = Look(part, "Module" + type);
            Obj("ModuleDestroyed", part.transform, 0, 0.5f);
            core.Modules.Add(module);
        }
        Obj("TestPosition", null, x + 1.5f, 1, "TestPosition");
    }

    static Transform Player(P p, float x)
    {
        GameObject player = Obj("Player" + ((int)p + 1), null, x, 1, "Player");
        PlayerSelector selector = player.AddComponent<PlayerSelector>();
        selector.Player = p;
        selector.P1Sprite = new Sprite("P1Indicator");
        selector.P2Sprite = new Sprite("P2Indicator");
        selector.playerIndicator = Obj("Indicator", player.transform, 0, 1.5f);
        Look(selector.playerIndicator, null);

        PlayerController controller = player.AddComponent<PlayerController>();
        controller.Speed = 5;
        controller.JumpForce = 6;
        controller.JumpAngle = 60;
        controller.VerticalJumpFactor = 1;
        controller.HspeedOnStair = 1;
        controller.ClimbingSpeed = 3;

        PlayerAudioController audio = player.AddComponent<PlayerAudioController>();
        audio.JumpClips = Clips("Jump");
        audio.LandClips = Clips("Land");
        audio.ThrowClips = Clips("Throw");
        audio.CatchHammerClips = Clips("CatchHammer");
        audio.CatchSpannerClips = Clips("CatchSpanner");
        audio.CatchScrewdriverClips = Clips("CatchScrewdriver");
        player.AddComponent<AudioSource>();
        player.AddComponent<Animator>();
        Look(player, "Player" + ((int)p + 1));
        player.AddComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
        Box(player, 1, 2);

        ThrowScript throwing = player.AddComponent<ThrowScript>();
        throwing.Aim = Obj("Aim", player.transform);
        throwing.DirectionalArrow = Obj("DirectionalArrow", player.transform);
        Look(throwing.DirectionalArrow, "DirectionalArrow");
        Look(Obj("CarriedTool", player.transform, 0, 1), null);
        throwing.ThrowSpeed = 10;
        throwing.RandomDelta = 1;
        throwing.CatchDistance = 1.5f;
        return player.transform;
    }

    static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, string tag = "Untagged")
    {
        var gameObject = new GameObject(name) { tag = tag };
        if (parent != null)
            gameObject.transform.SetParent(parent);
        gameObject.transform.localPosition = new Vector3(x, y);
        return gameObject;
    }

    static BoxCollider2D Box(GameObject gameObject, float width, float height, bool trigger = false)
    {
        BoxCollider2D box = gameObject.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return box;
    }

    static SpriteRenderer Look(GameObject gameObject, string sprite)
    {
        SpriteRenderer renderer = gameObject.AddComponent<SpriteRenderer>();
        renderer.sprite = sprite == null ? null : new Sprite(sprite);
        return renderer;
    }

    static List<AudioClip> Clips(params string[] names) => names.Select(n => new AudioClip(n, 0.5f)).ToList();
}
