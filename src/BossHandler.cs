/*
 * Drives the boss's position, scale, colour and health through Observer events. Approach makes the
 * boss visible and slides it up from below over twelve seconds; ready resets health and starts a
 * loop coroutine that bobs it, tints it toward red and fires a shot every five seconds. Each hit
 * lowers health, and at zero the dead event stops the loop and slides the boss off screen in four
 * seconds before raising cleanup, which hides it. The position and scale fields written by the
 * coroutines are applied each physics step, scaled by camera zoom.
 */
using UnityEngine;
using System.Collections;

public class BossHandler : MonoBehaviour 
{
    public GameObject bossObject;
    
    private bool bossLoop;
    private Color originalColor;
    /// <summary>
    /// Written by the coroutines in unscaled units; FixedUpdate multiplies it by the zoom ratio.
    /// </summary>
    public float currentPositionY = 2.65f;
    
    private float yBoundaryPosition = 1.5f;
    private float yOffscreenPosition = -2.65f;
    private float xPosition = 2.6f;
    private float scale = 4.0f;
    
    public Animator bossAnimator;

    private bool hurt;
    private float hurtTime = 0.5f;
    private float bossShotScale = 1.0f;
    private SpriteRenderer mainRenderer;

    public int baseHealth = 3;

    private int health = 3;

    private Color hurtStartColor;
    private float hurtTimer;
    
	// Use this for initialization
	void Awake () 
    {
        Observer.bossApproachesHandler += BossApproaches;
        Observer.bossReadyHandler      += BossReady;
        Observer.bossDeadHandler       += BossDead;
        Observer.bossCleanupHandler    += BossCleanup;
        Observer.bossHitHandler        += BossHit;
	}

    void Start()
    {
        mainRenderer = GetComponentInChildren<SpriteRenderer>(true);
        originalColor = mainRenderer.color;
    }

    void FixedUpdate()
    {
        // Ratio of current zoom to the minimum size, e.g. 3 / 2 = 1.5, so position and scale grow
        // with the camera and the boss keeps its place on screen.
        float tempRatio = Camera.main.orthographicSize / GlobalVariables.minSize;
        
        bossObject.transform.localPosition = new Vector3(xPosition * tempRatio, currentPositionY * tempRatio, 0.0f);
        bossObject.transform.localScale    = new Vector3(scale     * tempRatio * bossShotScale, 
                                                         scale     * tempRatio * bossShotScale, 
                                                         scale     * tempRatio * bossShotScale);
    }

    void BossCleanup()
    {
        bossObject.gameObject.SetActive(false);
    }

    void BossApproaches()
    {
        bossObject.gameObject.SetActive(true);
        //Animate to moving up to speed.
        currentPositionY = yOffscreenPosition;
        StartCoroutine(BossMove(currentPositionY, 0.0f, 12.0f, false));
        //Start animation
        bossAnimator.Play("bossAnimation");
    }

    IEnumerator BossMove(float originalPosition, float destinationPosition, float moveTime, bool endBoss)
    {
        float movementTimer = 0.0f;
        while (movementTimer < moveTime)
        {
            movementTimer += Time.deltaTime;
            // movementTimer/moveTime can pass 1 on the last frame; Mathf.Lerp clamps it, so the
            // end position is exact.
            currentPositionY = Mathf.Lerp(originalPosition, destinationPosition, movementTimer/moveTime);
            yield return null;
        }
        if (endBoss)
            Observer.OnBossCleanup();
        yield return null;

    }

    
    IEnumerator BossLoop()
    {
        float attackTimer = 0.0f;
        float TTAttack = 5.0f; //Attack rate
        while (bossLoop)
        {
            attackTimer += Time.deltaTime;
            // After a hit, the colour goes from its value at hit time to white over hurtTime (0.5
            // s), then returns to the red charge-up tint.
            if (!hurt)
            {
                mainRenderer.color = Color.Lerp(originalColor, Color.red, attackTimer/TTAttack);
            }
            else
            {
                mainRenderer.color = Color.Lerp(hurtStartColor, Color.white, hurtTimer/hurtTime);
                if (hurtTimer < hurtTime)
                {
                    hurtTimer += Time.deltaTime;
                    if (hurtTimer >= hurtTime)
                    {
                        hurt = false;
                        hurtTimer = 0.0f;
                    }
                }
            }

            // The boss swells from 1 to 1.5 times its size over each five-second attack cycle and
            // drops back to 1 once the timer resets after the shot.
            bossShotScale = Mathf.Lerp(1.0f, 1.5f, attackTimer/TTAttack);
            
            if (attackTimer >= TTAttack)
            {
                attackTimer = 0.0f;
                Observer.OnGrumpShot(bossObject.transform.position);
            }
            // PingPong over 0 to 3 minus 1.5 gives heights from -1.5 to 1.5, driven by global time
            // rather than time since the fight began.
            currentPositionY = Mathf.PingPong(Time.time, yBoundaryPosition * 2) - yBoundaryPosition;
            yield return null;
        }
        yield return null;
    }
    
    void BossHit()
    {
        
        // Hits count only while the loop runs and health remains, so extra hits after death do not
        // raise the dead event again.
        if (bossLoop && health > 0)
        {
            health--;
            Observer.OnBossDamage(health);
            hurt           = true;
            hurtStartColor = mainRenderer.color;
            if (health <= 0)
            {
                Observer.OnBossDead();
                bossAnimator.Play("bossAnimationDeath");
            }
        }
    }

    void BossReady()
    {
        health = baseHealth;
        currentPositionY = 0.0f;
        bossLoop = true;
        StartCoroutine(BossLoop());
    }

    void BossDead()
    {
        // Clearing bossLoop makes the loop coroutine exit when it next resumes, so it stops
        // writing currentPositionY while the exit slide runs.
        bossLoop = false;
        StartCoroutine(BossMove(currentPositionY, yOffscreenPosition, 4.0f, true));
    }
}
