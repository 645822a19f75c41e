using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using State = NPC.NPCState;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test loads level 0 through the example's scene, from a clean start as the game's own reset leaves it.</summary>
public class GameTests
{
    /// <summary>
    /// The statics are reset before Scene.Load because all tests share them. The button is forced
    /// up so that the level's first frame sees no press left over from another test.
    /// </summary>
    public GameTests()
    {
        Observer.ResetHandlers();
        GlobalVariables.paused = true;
        Engine.SetButton(false);
        Scene.Load();
    }

    /// <summary>
    /// Rounds seconds to whole frames. For example, with a step of 0.02, Wait(0.1f) steps 5 frames.
    /// Rounding rather than truncating keeps a float quotient such as 4.9999 from losing a frame.
    /// </summary>
    private static void Wait(float seconds)
    {
        for (int frame = 0; frame < Math.Round(seconds / Engine.step); frame++)
            Engine.Step();
    }

    /// <summary>
    /// The condition is checked before each step, so one that is already true returns 0 without
    /// stepping. The test fails if the limit passes while the condition is still false. The
    /// returned elapsed time lets tests measure intervals.
    /// </summary>
    private static float WaitUntil(Func<bool> condition, float seconds)
    {
        float start = Time.time;
        while (!condition())
        {
            Assert.True(Time.time - start < seconds, "waited too long");
            Engine.Step();
        }
        return Time.time - start;
    }

    /// <summary>
    /// The button stays down after this frame until something calls SetButton(false).
    /// </summary>
    private static void Press()
    {
        Engine.SetButton(true);
        Engine.Step();
    }

    /// <summary>
    /// Takes two frames: one with the button down and one with it up.
    /// </summary>
    private static void Click()
    {
        Press();
        Engine.SetButton(false);
        Engine.Step();
    }

    /// <summary>Title, tap screen, play.</summary>
    private static void StartPlay()
    {
        // The 0.1 s wait lets the level reach its title state first, because a click on the
        // level's first frame is ignored. The two clicks then go title to tap screen, and tap
        // screen to play.
        Wait(0.1f);
        Click();
        Click();
    }

    /// <summary>Starts play and drags the player above the stands, out of the crowd's way.</summary>
    private static GameObject PlayClear()
    {
        // (40, 600) is a screen point, turned into a world point by the camera. The press begins a
        // drag that is held for 0.3 s, and the extra step after the release lets the game see the
        // button go up.
        StartPlay();
        Engine.SetMouse(40, 600);
        Press();
        Wait(0.3f);
        Engine.SetButton(false);
        Engine.Step();
        return Engine.Find("Player");
    }

    private static GameObject Find(string name)
    {
        return Engine.Find(name);
    }

    private static T Get<T>(string name) where T : class
    {
        return Engine.Find(name).GetComponent<T>();
    }

    private static bool Shown(string name)
    {
        return Engine.Find(name).activeInHierarchy;
    }

    private static ScreenClickHandler.ScreenState ScreenState
    {
        get { return Get<ScreenClickHandler>("UI").screenState; }
    }

    private static List<NPC> Npcs(Func<NPC, bool> which)
    {
        // Inactive objects are skipped. An object without an NPC component gives null and is
        // dropped before which is called.
        return Engine.Scene.Where(go => go.activeInHierarchy).Select(go => go.GetComponent<NPC>()).Where(npc => npc != null && which(npc)).ToList();
    }

    private static void AssertScore(int score)
    {
        // Both the in-play text and the game-over text are checked, so the two must always show
        // the same score.
        Assert.Equal("score: " + score, Get<Text>("Score").text);
        Assert.Equal("final score: " + score, Get<Text>("FinalScore").text);
    }

    /// <summary>Plays until the boss approaches, 30 s of play.</summary>
    private static void PlayUntilBoss()
    {
        PlayClear();
        // The 31 s limit leaves a margin over the 30 s of play before the boss shows.
        WaitUntil(() => Shown("BossBody"), 31);
    }

    [Fact]
    public void TitleShowsOnceTheLevelIsUp()
    {
        // Before any step the handler is still in LOAD; a single step is enough to reach TITLE.
        Assert.Equal(ScreenClickHandler.ScreenState.LOAD, ScreenState);
        Engine.Step();
        Assert.Equal(ScreenClickHandler.ScreenState.TITLE, ScreenState);
        Assert.True(Shown("TitleScreen"));
        Assert.False(Shown("TapScreen"));
    }

    [Fact]
    public void LeavingTheTitleShowsTheTapScreenAndFadesInTheCrowd()
    {
        Wait(0.1f);
        // The NPCs are collected before the click so that the same ones can be checked after it,
        // once they have faded in within 0.3 s.
        List<NPC> invisible = Npcs(npc => npc.myNPCState == State.INVISIBLE);
        Assert.NotEmpty(invisible);
        Click();
        Assert.False(Shown("TitleScreen"));
        Assert.True(Shown("TapScreen"));
        Wait(0.3f);
        Assert.All(invisible, npc => Assert.Equal(State.NEUTRAL, npc.myNPCState));
        Assert.All(invisible, npc => Assert.Equal(NPC.neutralColor, npc.mainSprite.color));
    }

    [Fact]
    public void StartingPlayShowsThePlayerAndCheersTheStartupCrowd()
    {
        Wait(0.1f);
        Click();
        // The NPCs are taken while still in STARTUP, before the click that starts play turns them
        // to cheers.
        List<NPC> startup = Npcs(npc => npc.myNPCState == State.STARTUP);
        Assert.NotEmpty(startup);
        Click();
        Assert.True(Shown("PlayScreen"));
        Assert.False(Shown("TapScreen"));
        Assert.True(Shown("Player"));
        Assert.False(GlobalVariables.paused);
        Wait(0.3f);
        Assert.All(startup, npc => Assert.Equal(NPC.cheersColor, npc.mainSprite.color));
    }

    [Fact]
    public void DraggingEasesThePlayerToTheCursor()
    {
        StartPlay();
        Transform player = Find("Player").transform;
        Vector3 start = player.position;
        Engine.SetMouse(100, 400);
        Press();
        // The press frame covers half the way: the expected point is the midpoint between the
        // start and the cursor's world point, to 3 decimals.
        Vector3 target = Camera.main.ScreenToWorldPoint(new Vector3(100, 400, 0));
        Assert.Equal((start.x + target.x) / 2, player.position.x, 3);
        Assert.Equal((start.y + target.y) / 2, player.position.y, 3);
        Wait(0.5f);
        // The target is recomputed because the camera zooms during play, which moves the world
        // point under the same screen point.
        target = Camera.main.ScreenToWorldPoint(new Vector3(100, 400, 0));
        Assert.Equal(target.x, player.position.x, 2);
        Assert.Equal(target.y, player.position.y, 2);
    }

    [Fact]
    public void TheSpawnerPutsRowsThatMoveLeftAndAreEatenPastTheEdge()
    {
        PlayClear();
        // x > 3.5 picks out the row that has just appeared at the right edge. The row holds
        // stadiumRadius or stadiumRadius + 1 clones.
        WaitUntil(() => Npcs(npc => npc.transform.position.x > 3.5f).Count > 0, 0.5f);
        List<NPC> row = Npcs(npc => npc.transform.position.x > 3.5f);
        Assert.InRange(row.Count, Scene.stadiumRadius, Scene.stadiumRadius + 1);
        Assert.All(row, npc => Assert.Equal("NPC(Clone)", npc.name));
        Assert.All(row, npc => Assert.InRange(npc.transform.position.x, Scene.spawnPosition - 0.1f, Scene.spawnPosition));
        // Each y must be a whole multiple of lineGap. For example, with a gap of 0.5, y = 1.5
        // gives 3 % 1 = 0.
        Assert.All(row, npc => Assert.Equal(0, npc.transform.position.y / Scene.lineGap % 1, 3));
        // The row must still be alive when it comes within 1 unit of the eater, and must compare
        // equal to null, meaning destroyed, half a second later.
        WaitUntil(() => row[0].transform.position.x < Find("NPCEater").transform.position.x + 1, 8);
        Assert.All(row, npc => Assert.True(npc != null));
        Wait(0.5f);
        Assert.All(row, npc => Assert.True(npc == null));
    }

    [Fact]
    public void TouchingANeutralCheersItAndScores()
    {
        GameObject player = PlayClear();
        // The NPC is spawned on the player's own position, so the two overlap on the next step.
        NPC npc = Pool.SpawnNewNPC(State.NEUTRAL, player.transform.position);
        Engine.Step();
        Assert.Equal(State.CHEERS, npc.myNPCState);
        AssertScore(5);
    }

    [Fact]
    public void TouchingABonusShowsTheSphereUntilThatNpcIsGone()
    {
        GameObject player = PlayClear();
        NPC npc = Pool.SpawnNewNPC(State.BONUS, player.transform.position);
        Engine.Step();
        AssertScore(5);
        Assert.True(Shown("Bonus"));
        Wait(1);
        // After a second the sphere is following the NPC: x is checked to only 1 decimal and y to
        // 3.
        Assert.Equal(npc.transform.position.x, Find("Bonus").transform.position.x, 1);
        Assert.Equal(npc.transform.position.y, Find("Bonus").transform.position.y, 3);
        WaitUntil(() => npc == null, 5);
        // One more step is needed after the NPC is gone before the sphere is hidden.
        Engine.Step();
        Assert.False(Shown("Bonus"));
    }

    [Fact]
    public void TouchingAGrumpEndsTheGame()
    {
        GameObject player = PlayClear();
        Pool.SpawnNewNPC(State.GRUMP, player.transform.position);
        Engine.Step();
        Assert.Equal(ScreenClickHandler.ScreenState.END, ScreenState);
        Assert.True(Shown("GameOverScreen"));
        Assert.False(Shown("PlayScreen"));
        Assert.False(Shown("Player"));
        Wait(0.5f);
        // Half a second after the game ends, nothing is left near the right edge, so no new rows
        // are coming in.
        Assert.Empty(Npcs(npc => npc.transform.position.x > 3));
    }

    [Fact]
    public void AFullChargeFiresTheShotThatConvertsANeutral()
    {
        GameObject player = PlayClear();
        GlobalVariables globals = Get<GlobalVariables>("GlobalVariables");
        Wait(2);
        // The charge counts seconds of play: after 2 s it lies in [2, 2.5] and the slider shows
        // the same value. A shot needs at least 5.
        Assert.InRange(globals.shotTimer, 2, 2.5f);
        Assert.Equal(globals.shotTimer, Get<Slider>("ShotBar").value);
        WaitUntil(() => globals.shotTimer >= 5, 3);
        // The button is pressed before the target is spawned 2 units to the right, and the release
        // on the next frame fires the shot from where the player was.
        Press();
        Vector3 from = player.transform.position;
        NPC npc = Pool.SpawnNewNPC(State.NEUTRAL, from + new Vector3(2, 0, 0));
        Engine.SetButton(false);
        Engine.Step();
        Transform shot = Find("Shot").transform;
        Assert.True(Shown("Shot"));
        Assert.Equal(from, shot.position);
        Wait(0.5f);
        Assert.Equal(State.CHEERS, npc.myNPCState);
        Wait(0.6f);
        Assert.False(Shown("Shot"));
    }

    [Fact]
    public void TheCameraZoomsOutDuringPlayAndTheCrowdSpeedsUp()
    {
        Camera camera = Camera.main;
        Wait(1);
        // Before play starts the camera stays at minSize, however much time passes.
        Assert.Equal(GlobalVariables.minSize, camera.orthographicSize);
        PlayClear();
        Wait(5);
        Assert.InRange(camera.orthographicSize, 2.05f, 2.06f);
        NPC npc = Npcs(npc => true)[0];
        // Crowd speed scales with the zoom. For example, if minSize were 2 and the size 2.055, x
        // velocity would be -1.8 * 1.0275 = -1.8495.
        Assert.Equal(-1.8f * camera.orthographicSize / GlobalVariables.minSize, npc.mainRigidbody.velocity.x, 3);
    }

    [Fact]
    public void TheBossApproachesAfterBossInterval()
    {
        PlayClear();
        // Hidden at 29.4 s and shown within the next 0.5 s, which pins the approach to about 30 s
        // of play.
        Wait(29.4f);
        Assert.False(Shown("BossBody"));
        WaitUntil(() => Shown("BossBody"), 0.5f);
        float startY = Find("BossBody").transform.position.y;
        HashSet<NPC> spawned = new HashSet<NPC>();
        Wait(0.4f);
        // Over 150 frames, every NPC seen near the right edge is collected. During the approach
        // there must be more than 20 of them, and all of them neutral.
        for (int frame = 0; frame < 150; frame++)
        {
            Engine.Step();
            spawned.UnionWith(Npcs(npc => npc.transform.position.x > 3));
        }
        Assert.True(Find("BossBody").transform.position.y > startY);
        Assert.Equal("warningTextAnimation_Show", Get<Animator>("WarningText").currentState);
        Assert.True(spawned.Count > 20);
        Assert.All(spawned, npc => Assert.Equal(State.NEUTRAL, npc.myNPCState));
    }

    [Fact]
    public void TheBossFightShowsTheBarAndFiresGrumpShots()
    {
        PlayUntilBoss();
        // The health bar appears between 13.5 and 14.5 s after the boss shows, starting at 3.
        Wait(13.5f);
        Assert.False(Shown("BossHealthBar"));
        WaitUntil(() => Shown("BossHealthBar"), 1);
        Assert.Equal(3, Get<Slider>("BossHealthBar").value);
        Transform grumpShot = Find("GrumpShot").transform;
        // The test waits until the grump shot has passed x = -10, then places a neutral on it,
        // which the shot turns grump.
        WaitUntil(() => grumpShot.position.x > -10, 5.1f);
        NPC npc = Pool.SpawnNewNPC(State.NEUTRAL, grumpShot.position);
        Engine.Step();
        Assert.Equal(State.GRUMP, npc.myNPCState);
        WaitUntil(() => !Shown("GrumpShot"), 1.1f);
        // The next grump shot appears 3.9 to 4.1 s after the previous one hides.
        Assert.InRange(WaitUntil(() => Shown("GrumpShot"), 5), 3.9f, 4.1f);
    }

    [Fact]
    public void ThreeShotsBringTheBossDown()
    {
        PlayUntilBoss();
        WaitUntil(() => Shown("BossHealthBar"), 15);
        Transform boss = Find("BossBody").transform;
        foreach (int health in new[] { 2, 1, 0 })
        {
            // A shot event at the boss's position is a hit: each one lowers the bar by one, and
            // the Shot object stays hidden.
            Observer.OnShot(boss.position);
            Engine.Step();
            Assert.Equal(health, Get<Slider>("BossHealthBar").value);
            Assert.False(Shown("Shot"));
        }
        // After the third hit the boss sinks for 2 s while still shown, and is hidden within a
        // further 2.5 s. Then the bar is hidden and the spawner's boss flag is cleared.
        float deathY = boss.position.y;
        Wait(2);
        Assert.True(boss.position.y < deathY);
        Assert.True(Shown("BossBody"));
        WaitUntil(() => !Shown("BossBody"), 2.5f);
        Assert.False(Shown("BossHealthBar"));
        Assert.False(Get<NPCSpawner>("NPCSpawner").boss);
    }

    [Fact]
    public void AClickAfterGameOverResetsToTheTitle()
    {
        GameObject player = PlayClear();
        Pool.SpawnNewNPC(State.NEUTRAL, player.transform.position);
        Engine.Step();
        // The grump is offset by 0.3 so that the neutral has already been touched and scored
        // before the game ends.
        Pool.SpawnNewNPC(State.GRUMP, player.transform.position + new Vector3(0, 0.3f, 0));
        Engine.Step();
        Assert.Equal(ScreenClickHandler.ScreenState.END, ScreenState);
        Animator fade = Get<Animator>("Fade");
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        // Console output is captured because Debug.Log writes to it. The finally block restores
        // the console even if Click throws.
        Console.SetOut(output);
        try
        {
            Click();
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.Contains("Reset!", output.ToString());
        // The fade animator was left in its on state and now compares equal to null, because the
        // reload destroyed it and Object's == treats destroyed objects as null.
        Assert.Equal("on", fade.currentState);
        Assert.True(fade == null);
        Assert.Equal(ScreenClickHandler.ScreenState.TITLE, ScreenState);
        Assert.True(Shown("TitleScreen"));
        Assert.Equal("score: 0", Get<Text>("Score").text);
    }

    [Fact]
    public void TheInspectorHooksFireOnce()
    {
        Observer observer = Get<Observer>("Observer");
        // Each inspector flag is cleared after it fires once. The boss approach it simulates shows
        // the boss and sets the spawner's boss flag.
        observer.eventTosimulate = Observer.SimulatedEvent.BOSSAPPROACHES;
        observer.simulateEvent = true;
        Wait(0.1f);
        Assert.False(observer.simulateEvent);
        Assert.True(Shown("BossBody"));
        Assert.True(Get<NPCSpawner>("NPCSpawner").boss);

        Shot shot = Get<Shot>("Shot");
        shot.simulateShot = true;
        Engine.Step();
        Assert.False(shot.simulateShot);
        // A simulated shot starts at (3, -1, 0) and then moves right.
        Assert.Equal(new Vector3(3, -1, 0), shot.transform.position);
        Wait(0.1f);
        Assert.True(shot.transform.position.x > 3);
    }

    [Fact]
    public void TheBossComponentPatrolsBetweenItsBounds()
    {
        Transform boss = Find("Boss").transform;
        List<float> heights = new List<float>();
        int still = 0, longestStill = 0;
        for (int frame = 0; frame < 1000; frame++)
        {
            Engine.Step();
            // still counts consecutive frames at an unchanged height, and longestStill keeps the
            // longest such run.
            still = heights.Count > 0 && heights.Last() == boss.position.y ? still + 1 : 0;
            longestStill = Math.Max(longestStill, still);
            heights.Add(boss.position.y);
        }
        // The exact float matches rely on MoveTowards landing exactly on each bound. The lowest
        // point must be reached before the last time at the highest.
        Assert.Equal(1.35f, heights.Max());
        Assert.Equal(-1.35f, heights.Min());
        Assert.True(heights.IndexOf(-1.35f) < heights.LastIndexOf(1.35f));
        // Every 5 s it stops for 3 s, then goes on.
        Assert.Equal(3, longestStill * Engine.step, 1);
    }

    [Fact]
    public void ClicksBeforeTheTitleAndPressesDuringPlayChangeNothing()
    {
        // The level's first frame reads the press before its animator enters the title state.
        Click();
        Assert.Equal(ScreenClickHandler.ScreenState.TITLE, ScreenState);
        Assert.True(Shown("TitleScreen"));
        Assert.False(Shown("TapScreen"));
        // These clicks go title to tap screen and tap screen to play; the third, a press during
        // play, must leave the game in PLAY.
        Click();
        Click();
        Click();
        Assert.Equal(ScreenClickHandler.ScreenState.PLAY, ScreenState);
        Assert.True(Shown("PlayScreen"));
        Assert.False(Shown("GameOverScreen"));
    }

    [Fact]
    public void AReleaseBeforeTheChargeIsFullFiresNothing()
    {
        PlayClear();
        Wait(4);
        // A release after 4 s of charge leaves the shot at its resting position of (-20, 10, 0)
        // and keeps the charge, still above 4.
        Click();
        Assert.Equal(new Vector3(-20, 10, 0), Find("Shot").transform.position);
        Assert.True(Get<GlobalVariables>("GlobalVariables").shotTimer > 4);
    }

    [Fact]
    public void ATouchedNpcScoresOnceUntilAGrumpShotMakesItConvertibleAgain()
    {
        Vector3 player = PlayClear().transform.position;
        Vector3 away = player + new Vector3(1.5f, 0, 0);
        NPC npc = Pool.SpawnNewNPC(State.NEUTRAL, player);
        Engine.Step();
        // Moving the NPC away and back re-touches it: it stays in CHEERS and the score stays at 5,
        // not 10.
        npc.transform.position = away;
        Engine.Step();
        npc.transform.position = player;
        Engine.Step();
        Assert.Equal(State.CHEERS, npc.myNPCState);
        AssertScore(5);
        npc.transform.position = away;
        // A grump shot where the NPC stands turns it grump. A shot then converts it back to cheers
        // and scores it again, bringing the score to 10.
        Observer.OnGrumpShot(away);
        Engine.Step();
        Assert.Equal(State.GRUMP, npc.myNPCState);
        Observer.OnShot(npc.transform.position);
        Engine.Step();
        Assert.Equal(State.CHEERS, npc.myNPCState);
        AssertScore(10);
    }

    [Fact]
    public void ABossHitOutsideTheFightChangesNothing()
    {
        Slider bar = Get<Slider>("BossHealthBar");
        // A hit before any approach, and a hit one second into the approach before the fight's bar
        // shows, both leave the bar at 0 and hidden.
        Observer.OnBossHit();
        Engine.Step();
        Observer.OnBossApproaches();
        Wait(1);
        Observer.OnBossHit();
        Engine.Step();
        Assert.Equal(0, bar.value);
        Assert.False(Shown("BossHealthBar"));
    }
}
