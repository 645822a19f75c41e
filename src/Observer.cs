/*
 * Acts as a static notification hub: each notification has a delegate type, a static field holding
 * its subscribers, and an On method that calls them. Components add their handlers with += in
 * their own Awake, and any code can raise a notification through the matching static On method, so
 * senders and receivers never reference each other. The six game-setting notifications are
 * declared as events, so outside this class they can only be subscribed to or unsubscribed from.
 * The NPC, shot and boss notifications are plain public fields, which other classes can also
 * assign or invoke directly. ResetHandlers clears all twenty, and an Update hook lets the
 * Inspector raise three boss notifications by hand.
 */
using UnityEngine;

public class Observer : MonoBehaviour {

    // GAME SETTINGS
    public delegate void GameLoadedDelegate ();
    public static event GameLoadedDelegate gameLoadedHandler;
    public static void OnGameLoaded()
    {
        // A delegate with no subscribers is null, and invoking null throws NullReferenceException;
        // this guard makes raising an unheard notification a no-op, and every On method below
        // repeats it.
        if (gameLoadedHandler != null)
            gameLoadedHandler();
    }
    public delegate void GameTitleExitedDelegate ();
    public static event GameTitleExitedDelegate gameTitleExitedHandler;
    public static void OnGameTitleExited()
    {
        if (gameTitleExitedHandler != null)
            gameTitleExitedHandler();
    }
    public delegate void GameInitiatedDelegate ();
    public static event GameInitiatedDelegate gameInitiatedHandler;
    public static void OnGameInitiated()
    {
        if (gameInitiatedHandler != null)
            gameInitiatedHandler();
    }
    public delegate void GameOverDelegate ();
    public static event GameOverDelegate gameOverHandler;
    public static void OnGameOver()
    {
        if (gameOverHandler != null)
            gameOverHandler();
    }
    public delegate void GameResetDelegate ();
    public static event GameResetDelegate gameResetHandler;
    public static void OnGameReset()
    {
        if (gameResetHandler != null)
            gameResetHandler();
    }
    public delegate void ScoreChangeDelegate (int newScore);
    public static event ScoreChangeDelegate scoreChangeHandler;
    /// <summary>
    /// Passes the new total, not a delta, so listeners can overwrite their display directly.
    /// </summary>
    public static void OnScoreChange(int newScore)
    {
        if (scoreChangeHandler != null)
            scoreChangeHandler(newScore);
    }
    // NPC EVENTS
    public delegate void GrumpTouchedDelegate (NPC grumpTouched);
    /// <summary>
    /// From here on the fields lack the event keyword, so assigning with = from another class
    /// replaces every existing subscriber instead of adding one.
    /// </summary>
    public static GrumpTouchedDelegate grumpTouchedHandler;
    public static void OnGrumpTouched (NPC grumpTouched)
    {
        if (grumpTouchedHandler != null)
            grumpTouchedHandler(grumpTouched);
    }
    // Player’s SHOT
    public delegate void ShotDelegate (Vector3 firePosition);
    public static ShotDelegate shotHandler;
    public static void OnShot (Vector3 firePosition)
    {
        if (shotHandler != null)
            shotHandler(firePosition);
    }
    // Grump’s SHOT
    public delegate void GrumpShotDelegate(Vector3 firePosition);
    public static GrumpShotDelegate grumpShotHandler;
    public static void OnGrumpShot(Vector3 firePosition)
    {
        if (grumpShotHandler != null)
            grumpShotHandler(firePosition);
    }
    public delegate void BonusTouchedDelegate (NPC bonusTouched);
    public static BonusTouchedDelegate bonusTouchedHandler;
    public static void OnBonusTouched (NPC bonusTouched)
    {
        if (bonusTouchedHandler != null)
            bonusTouchedHandler(bonusTouched);
    }
    public delegate void MouseUpDelegate ();
    public static MouseUpDelegate mouseUpHandler;
    public static void OnMouseUp()
    {
        if (mouseUpHandler != null)
            mouseUpHandler();
    }
    public delegate void NeutralTouchedDelegate (NPC neutralTouched);
    public static NeutralTouchedDelegate neutralTouchedHandler;
    public static void OnNeutralTouched (NPC neutralTouched)
    {
        if (neutralTouchedHandler != null)
            neutralTouchedHandler(neutralTouched);
    }
    public delegate void ShotBarDelegate(float shotValue);
    public static ShotBarDelegate shotBarHandler;
    public static void OnShotBar(float shotValue)
    {
        if (shotBarHandler != null)
            shotBarHandler(shotValue);
    }
    // BOSS EVENTS
    public delegate void BossApproachesDelegate ();
    public static BossApproachesDelegate bossApproachesHandler;
    public static void OnBossApproaches()
    {
        if (bossApproachesHandler != null)
            bossApproachesHandler();
    }
    public delegate void BossDeadDelegate();
    public static BossDeadDelegate bossDeadHandler;
    public static void OnBossDead()
    {
        if (bossDeadHandler != null)
            bossDeadHandler();
    }
    public delegate void WarningAnimationDelegate ();
    public static WarningAnimationDelegate warningAnimationHandler;
    public static void OnWarningAnimation()
    {
        if (warningAnimationHandler != null)
            warningAnimationHandler();
    }
    public delegate void BossReadyDelegate();
    public static BossReadyDelegate bossReadyHandler;
    public static void OnBossReady()
    {
        if (bossReadyHandler != null)
            bossReadyHandler();
    }
    public delegate void BossDamageDelegate(int health);
    /// <summary>
    /// The int argument is named health and is forwarded unchanged to every subscriber.
    /// </summary>
    public static BossDamageDelegate bossDamageHandler;
    public static void OnBossDamage(int health)
    {
        if (bossDamageHandler != null)
            bossDamageHandler(health);
    }
    public delegate void BossHitDelegate();
    public static BossHitDelegate bossHitHandler;
    public static void OnBossHit()
    {
        if (bossHitHandler != null)
            bossHitHandler();
    }
    public delegate void BossCleanupDelegate();
    public static BossCleanupDelegate bossCleanupHandler;
    public static void OnBossCleanup()
    {
        if (bossCleanupHandler != null)
            bossCleanupHandler();
    }

    /// <summary>
    /// Lists the boss notifications that can be raised from the Inspector through Update.
    /// </summary>
    public enum SimulatedEvent
    {
        BOSSDEAD,
        BOSSCLEANUP,
        BOSSAPPROACHES
    }
    /// <summary>
    /// Acts as a one-shot trigger: Update clears it on the frame it sees it set.
    /// </summary>
    public bool simulateEvent = false;
    /// <summary>
    /// new SimulatedEvent() yields the enum's zero value, which is BOSSDEAD.
    /// </summary>
    public SimulatedEvent eventTosimulate = new SimulatedEvent();
    public void Update()
    {
        if (simulateEvent)
        {
            // Cleared before dispatching, so one tick in the Inspector raises the notification
            // exactly once rather than every frame.
            simulateEvent = false;
            switch (eventTosimulate)
            {
                case SimulatedEvent.BOSSCLEANUP:
                    OnBossCleanup();
                    break;
                case SimulatedEvent.BOSSDEAD:
                    OnBossDead();
                    break;
                case SimulatedEvent.BOSSAPPROACHES:
                    OnBossApproaches();
                    break;
                default:
                    break;
            }
        }
    }
    /// <summary>
    /// Releases every subscriber of all events and handlers.
    /// </summary>
    public static void ResetHandlers() {
        // Assigning null to the event fields is allowed here because this is the declaring class.
        // After this call every On method does nothing until components subscribe again.
        gameTitleExitedHandler = null;
        gameLoadedHandler = null;
        gameInitiatedHandler = null;
        gameOverHandler = null;
        gameResetHandler = null;
        scoreChangeHandler = null;
        grumpTouchedHandler = null;
        neutralTouchedHandler = null;
        bonusTouchedHandler = null;
        shotHandler = null;
        shotBarHandler = null;
        grumpShotHandler = null;
        bossApproachesHandler = null;
        bossDeadHandler = null;
        warningAnimationHandler = null;
        bossReadyHandler = null;
        bossDamageHandler = null;
        bossCleanupHandler = null;
        bossHitHandler = null;
        mouseUpHandler = null;
    }
}
