/*
 * Plays and fades the game's sound effects and music in response to Observer events, subscribing
 * each handler in Awake. Music changes use the static fade coroutines started on this component,
 * which lower a source's volume over a set time, stop it and restore its volume so it can be
 * played again later. The boss sequence runs through here: fading out the in-game music starts the
 * approach clip, raises the warning animation event and, after a fixed wait, raises the boss-ready
 * event that BossHandler and BossHealthBar use to start the fight.
 */
using UnityEngine;
using System.Collections;

public class Audioness : MonoBehaviour 
{
    public AudioSource grump;
    public AudioSource ingame;
    public AudioSource startMenu;
    public AudioSource titleTheme;
    public AudioSource shot;
    public AudioSource bonus;
    public AudioSource bossApproaches;
    public AudioSource explosions;
    public AudioSource bossTheme;
    public AudioSource grumpShot;
    public AudioSource boo;
    public AudioSource bossHit;
    public AudioSource bossDead;

	// Use this for initialization
	void Awake () 
    {
        Observer.gameTitleExitedHandler        += GameTitleExited;  
        Observer.grumpTouchedHandler           += Grump;
        Observer.gameInitiatedHandler          += StartMenu;
        Observer.gameResetHandler              += GameReset;
        Observer.bonusTouchedHandler           += Bonus;
        Observer.bossApproachesHandler         += BossApproaches;
        Observer.bossReadyHandler              += BossReady;
        Observer.bossDeadHandler               += BossDead;
        Observer.bossCleanupHandler            += BossCleanup;
        Observer.shotHandler                   += Shot;
        Observer.grumpShotHandler              += GrumpShot;
        Observer.bossDamageHandler             += BossDamage;
	}

    void BossDamage(int health)
    {
        bossHit.Play();
    }

    void GrumpShot(Vector3 position)
    {
        grumpShot.Play();
        // Random.Range with int arguments excludes the upper bound, so this picks 0 to 99 and
        // plays the boo on half of the calls.
        if (Random.Range(0,100) < 50)
            boo.Play();
    }

    void Shot(Vector3 position)
    {
        shot.Play();
    }

    /// <summary>
    /// Each frame lowers the volume by a share of the starting volume scaled by frame time, so it
    /// reaches zero after about FadeTime seconds: with start 0.8, FadeTime 1 and 0.02 s frames it
    /// drops 0.016 per frame for about 50 frames.
    /// </summary>
    public static IEnumerator FadeOut(AudioSource audioSource, float FadeTime)
    {
        float startVolume = audioSource.volume;

        while (audioSource.volume > 0)
        {
            audioSource.volume -= startVolume * Time.deltaTime / FadeTime;
            yield return null;
        }
        
        audioSource.Stop();
        // Restoring the volume after Stop lets the same source play at its old level the next time
        // it is started.
        audioSource.volume = startVolume;
        yield return null;
    }

    public static IEnumerator FadeOut(AudioSource audioSource, float FadeTime, AudioSource audioSourceToPlay, bool bossApproaches)
    {

        float startVolume = audioSource.volume;
        
        while (audioSource.volume > 0)
        {
            audioSource.volume -= startVolume * Time.deltaTime / FadeTime;
            yield return null;
        }
        
        audioSource.Stop();
        audioSource.volume = startVolume;
        if (audioSourceToPlay != null)
            audioSourceToPlay.Play();
        // The 13 second wait sets the gap between the warning animation and OnBossReady, which
        // starts the boss fight.
        if (bossApproaches)
        {
            Observer.OnWarningAnimation();
            yield return new WaitForSeconds(13.0f);
            Observer.OnBossReady();
        }
        yield return null;
    }

    public static IEnumerator DelayStart(AudioSource audioSourceToStart, float DelayTime)
    {
       float delayTimer = 0.0f;
       // Counts frame time itself instead of using WaitForSeconds, then starts the source once the
       // delay has passed.
       while (delayTimer < DelayTime)
       {
           delayTimer += Time.deltaTime;
           yield return null;
       }
       audioSourceToStart.Play();
    }

    void BossReady()
    {
        bossTheme.Play();
    }

    void BossDead()
    {
        StartCoroutine(FadeOut(bossTheme, 1.0f));
        explosions.Play();
        bossDead.Play();
    }

    void BossCleanup()
    {
        ingame.Play();
    }

    void BossApproaches()
    {
        // Passes whether the approach clip is assigned as the flag, so the warning and boss-ready
        // events are raised only when there is a clip to play.
        StartCoroutine(FadeOut(ingame, 1.0f, bossApproaches, (bossApproaches != null)));
    }

    void Grump(NPC npc)
    {
        grump.Play();
        StartCoroutine(FadeOut(ingame, 1.0f));
    }

    void StartMenu()
    {
        ingame.Play();
    }

    void GameTitleExited()
    {
        StartCoroutine(FadeOut(titleTheme, 1.0f));
        startMenu.Play();
    }

    void GameReset()
    {
        startMenu.Play();
    }
    
    void Bonus(NPC npc)
    {
        bonus.Play();
    }
}
