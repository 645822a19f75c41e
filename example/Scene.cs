using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's scene, built in code as level 0 (no Unity scene file): creates the objects, fills
/// their inspector fields and attaches the animator states' behaviours. Art is not drawn.
/// </summary>
public static class Scene
{
    /// <summary>
    /// These are shared with the spawner below and with the tests, which check spawned rows against
    /// them.
    /// </summary>
    public const int stadiumRadius = 5;
    public const float lineGap = 0.4f;
    public const float spawnPosition = 3.6f;

    /// <summary>Sets the 800 × 480 screen, registers the builder as level 0 and loads it.</summary>
    public static void Load()
    {
        Screen.SetResolution(800, 480, false);
        // The builder must be registered before LoadLevel asks for level 0.
        Engine.RegisterLevel(0, Build);
        Application.LoadLevel(0);
        // This runs the level's first frame. The tests expect the screen state to be LOAD after it
        // and TITLE one frame later.
        Engine.Step();
    }

    public static void Build()
    {
        GameObject camera = Create("Main Camera", "MainCamera", new Vector3(0, 0, -10));
        camera.AddComponent<Camera>().orthographicSize = GlobalVariables.minSize;
        camera.AddComponent<CameraZoom>();
        Create("Observer").AddComponent<Observer>();
        Create("Pool").AddComponent<Pool>();
        Create("Gradient").AddComponent<GradientScaler>();

        GameObject player = Create("Player", "Player", new Vector3(-2, 0, 0));
        player.AddComponent<CircleCollider2D>();
        player.AddComponent<InfluenceMove>();
        player.AddComponent<Scaler>();
        // The player is hidden until play starts.
        player.SetActive(false);
        GameObject bonus = Create("Bonus", "Bonus");
        bonus.AddComponent<CircleCollider2D>();
        bonus.AddComponent<Bonus>();
        GlobalVariables globals = Create("GlobalVariables").AddComponent<GlobalVariables>();
        globals.mPlayer = player;
        globals.bonusSphere = bonus;

        // Both shots wait far off screen. The player's shot moves right (+1) and the grump shot
        // left (-1). A shot that is not fired stays where it is.
        CreateShot("Shot", new Vector3(-20, 10, 0), 1);
        CreateShot("GrumpShot", new Vector3(-20, -10, 0), -1);

        // Spawned copies of this resource are named NPC(Clone), as the tests check.
        Engine.RegisterResource("NPC", CreateNPC(NPC.NPCState.NEUTRAL, Vector3.zero));
        // The crowd in the stands at load, in the spawner's pattern: its lines alternate between
        // INVISIBLE ones, which fade in when the title is left, and STARTUP ones, which cheer at the start.
        for (int line = 0; line < 8; line++)
            for (int i = line % 2 - stadiumRadius; i <= stadiumRadius - line % 2; i += 2)
                CreateNPC(line % 2 == 0 ? NPC.NPCState.INVISIBLE : NPC.NPCState.STARTUP, new Vector3(0.4f + 0.36f * line, i * lineGap, i));

        // The loop above puts six NPCs on each even line (i = -5, -3 … 5) and five on each odd
        // line (i = -4 … 4), 44 in all. They sit at x from 0.4 to 2.92, at y = i × lineGap from -2
        // to 2, with z = i. The spawner gets the same spacing, so its rows follow this pattern.
        NPCSpawner spawner = Create("NPCSpawner").AddComponent<NPCSpawner>();
        spawner.spawnPosition = spawnPosition;
        spawner.lineGap = lineGap;
        spawner.stadiumRadius = stadiumRadius;
        spawner.spawnInterval = 0.2f;
        // This is the number of seconds of play before the boss approaches.
        spawner.bossInterval = 30;
        // Left of the view from the start, as its first Update places it.
        GameObject eater = Create("NPCEater", "NPCEater", new Vector3(-8, 0, 0));
        // At 20 units tall, the collider spans the whole height of the view.
        eater.AddComponent<BoxCollider2D>().size = new Vector2(1, 20);
        eater.AddComponent<NPCEater>();

        GameObject bossHandler = Create("BossHandler");
        GameObject bossBody = Create("BossBody", parent: bossHandler);
        bossBody.AddComponent<SpriteRenderer>();
        bossBody.AddComponent<BoxCollider2D>().size = new Vector2(0.25f, 0.25f);
        bossBody.AddComponent<BossHitbox>();
        BossHandler handler = bossHandler.AddComponent<BossHandler>();
        handler.bossObject = bossBody;
        handler.bossAnimator = bossBody.AddComponent<Animator>();
        // BossBody is hidden until the boss approaches. Its Animator is added before that, so the
        // handler already holds it.
        bossBody.SetActive(false);
        GameObject boss = Create("Boss");
        // This object is separate from BossBody and has its own collider.
        boss.AddComponent<Boss>().bc = boss.AddComponent<BoxCollider2D>();

        BuildUI();
    }

    private static void BuildUI()
    {
        GameObject ui = Create("UI");
        UIManager manager = ui.AddComponent<UIManager>();
        ui.AddComponent<ScoreManager>();
        ui.AddComponent<ScreenClickHandler>();
        manager.titleScreen = Create("TitleScreen", parent: ui);
        manager.titleScreen.AddComponent<Animator>().AddState("title", new OnGameLoaded());
        // Only the title screen starts shown.
        manager.tapScreen = Create("TapScreen", parent: ui, active: false);
        manager.playScreen = Create("PlayScreen", parent: ui, active: false);
        manager.gameOverScreen = Create("GameOverScreen", parent: ui, active: false);
        manager.scoreText = Create("Score", parent: manager.playScreen).AddComponent<Text>();
        manager.scoreText.text = "score: 0";
        manager.finalScoreText = Create("FinalScore", parent: manager.gameOverScreen).AddComponent<Text>();
        ui.AddComponent<ShotBar>().slider = Create("ShotBar", parent: manager.playScreen).AddComponent<Slider>();
        // The boss bar sits under ui rather than the play screen, and is hidden until the fight.
        ui.AddComponent<BossHealthBar>().mSlider = Create("BossHealthBar", parent: ui, active: false).AddComponent<Slider>();
        ui.AddComponent<WarningAnimation>().anim = Create("WarningText", parent: ui).AddComponent<Animator>();
        manager.fade = Create("Fade", parent: ui).AddComponent<Animator>();
        manager.fade.AddState("off");
        manager.fade.AddState("on", new OnGameReset());
        Audioness audio = ui.AddComponent<Audioness>();
        // GetFields returns every public field, static ones included. Each field gets its own
        // object named after it. Every public field of Audioness must therefore take an
        // AudioSource, or SetValue throws.
        foreach (FieldInfo field in typeof(Audioness).GetFields())
            field.SetValue(audio, Create(field.Name, parent: ui).AddComponent<AudioSource>());
        audio.titleTheme.Play();
    }

    /// <summary>Built like the prefab, with its state set before Awake.</summary>
    private static GameObject CreateNPC(NPC.NPCState state, Vector3 position)
    {
        GameObject go = Create("NPC", position: position);
        NPC npc = go.AddComponent<NPC>();
        npc.mainSprite = go.AddComponent<SpriteRenderer>();
        npc.mainAnimator = go.AddComponent<Animator>();
        npc.mainRigidbody = go.AddComponent<Rigidbody2D>();
        go.AddComponent<CircleCollider2D>().radius = 0.15f;
        npc.myNPCState = state;
        return go;
    }

    private static void CreateShot(string tag, Vector3 offScreen, float direction)
    {
        GameObject go = Create(tag, tag, offScreen);
        Shot shot = go.AddComponent<Shot>();
        shot.mainRigidBody = go.AddComponent<Rigidbody2D>();
        shot.shotDirection = direction;
        go.AddComponent<BoxCollider2D>().size = new Vector2(0.3f, 0.15f);
    }

    private static GameObject Create(string name, string tag = "Untagged", Vector3 position = default, GameObject parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        // The parent is set before the position, so the position is in world space.
        go.tag = tag;
        go.transform.SetParent(parent == null ? null : parent.transform);
        go.transform.position = position;
        go.SetActive(active);
        return go;
    }
}
