/*
 * Pooled crowd member whose state sets its colour, animation and reaction to trigger contacts.
 * Spawn resets it for reuse and starts it moving left, and each physics step keeps that speed
 * scaled by camera zoom. Contact with the player, a Shot or a Bonus turns it to cheering once and
 * raises Observer events, with a player touching a grump ending the game, while a GrumpShot makes
 * it a grump that can react again. The touched flag keeps one NPC from converting twice.
 */
using UnityEngine;
using System.Collections;

public class NPC : PoolableObject 
{
    /// <summary>
    /// Awake and Spawn map each state to its colour and, in Spawn, its animation.
    /// </summary>
    public enum NPCState {INVISIBLE=0, NEUTRAL=1, BONUS=2, CHEERS=3, GRUMP=4, STARTUP=5};
    private static float moveSpeed = -1.8f;
    public static Color grumpColor    = new Color(226/255f,142/255f,142/255f);
    public static Color cheersColor   = new Color(132/255f,224/255f,111/255f);
    public static Color neutralColor  = new Color(142/255f,150/255f,226/255f);
    /// <summary>
    /// Same hue as neutral with zero alpha, so fading to neutralColor makes the NPC appear.
    /// </summary>
    public static Color invisibleColor  = new Color(142/255f,150/255f,226/255f,0);
    public static Color startupColor  = new Color(183/255f,95/255f,238/255f);
    public static Color bonusColor    = new Color(221/255f,199/255f,75/255f);
    private static float lerpSpeed = 0.25f;
    private bool touched = false;

    public NPCState myNPCState = NPCState.NEUTRAL;
    public bool simulateLerp = false;
    /// <summary>
    /// Last seen value of simulateLerp; FixedUpdate compares the two to start one colour pulse per
    /// toggle.
    /// </summary>
    private bool manualLerp = false;

    public void Spawn(NPCState newNPCType, Vector3 newPosition)
    {
        // Clearing touched makes a reused NPC able to react again.
        touched      = false;
        myNPCState   = newNPCType;
        

        switch (myNPCState)
        {
            case NPCState.INVISIBLE:
                mainSprite.color = invisibleColor;
                mainAnimator.Play("Neutral");
                break;
            case NPCState.CHEERS:
                mainSprite.color = cheersColor;
                mainAnimator.Play("Cheers");
                break;
            case NPCState.GRUMP:
                mainSprite.color = grumpColor;
                mainAnimator.Play("Grump");
                break;
            case NPCState.NEUTRAL:
                mainSprite.color = neutralColor;
                mainAnimator.Play("Neutral");
                break;
            case NPCState.STARTUP:
                mainSprite.color = startupColor;
                mainAnimator.Play("Neutral");
                break;
            case NPCState.BONUS:
                mainSprite.color = bonusColor;
                mainAnimator.Play("Neutral");
                break;
            default:
                break;
        }

        transform.position      = newPosition;

        // While paused no velocity is set here; FixedUpdate sets the zoom-scaled speed once play
        // resumes.
        if (!GlobalVariables.paused)
            mainRigidbody.velocity = new Vector2(moveSpeed, 0);
        
        base.Spawn();
    }

    private void OnGameTitleExited()
    {
        // Unity's overloaded comparison makes this != null false for a destroyed object, so a
        // destroyed NPC starts no coroutine.
        if (myNPCState == NPCState.INVISIBLE && this != null)
        {
            StartCoroutine(LerpColor(invisibleColor, neutralColor, 0.25f, false));
            myNPCState = NPCState.NEUTRAL;
        }
    }

    private void OnGameInitiated()
    {
        if (myNPCState == NPCState.STARTUP)
            {
                touched = true;
                mainAnimator.Play("Cheers");
                StartCoroutine(LerpColor(startupColor,cheersColor, 0.25f, false));
            }
    }

    void Awake () 
    {
        // Only the state set before Awake counts, so only NPCs placed as INVISIBLE or STARTUP
        // subscribe; NPCs spawned later as other types never hear these events.
        if (myNPCState == NPCState.INVISIBLE)
            Observer.gameTitleExitedHandler  += OnGameTitleExited;
        if (myNPCState == NPCState.STARTUP)
            Observer.gameInitiatedHandler    += OnGameInitiated;
        switch (myNPCState)
        {
            case NPCState.INVISIBLE:
                mainSprite.color = invisibleColor;
                break;
            case NPCState.CHEERS:
                mainSprite.color = cheersColor;
                break;
            case NPCState.GRUMP:
                mainSprite.color = grumpColor;
                break;
            case NPCState.NEUTRAL:
                mainSprite.color = neutralColor;
                break;
            case NPCState.STARTUP:
                mainSprite.color = startupColor;
                break;
            case NPCState.BONUS:
                mainSprite.color = bonusColor;
                break;
            default:
                break;
        }
	}

    /// <summary>
    /// Fades from one colour to another over ttChange seconds; with backAgain it then fades a
    /// quarter of the way back, e.g. neutral to cheers, then to a colour 25% toward neutral.
    /// </summary>
    IEnumerator LerpColor(Color from, Color to, float ttChange, bool backAgain)
    {
        float changeTimer = 0;
        while (changeTimer < ttChange)
        {
            changeTimer += Time.deltaTime;
            mainSprite.color = Color.Lerp(from, to, changeTimer/ttChange);
            yield return null;
        }

        if (backAgain)
            yield return StartCoroutine(LerpColor(to, Color.Lerp(to, from, 0.25f), ttChange, false));
        else
            yield return null;
    }

    public override void Despawn()
    {
        base.Despawn();
    }

    public void FixedUpdate()
    {
        // Speed scales with zoom: at orthographic size 3 the ratio is 1.5 and velocity is -2.7.
        float tempRatio = Camera.main.orthographicSize / GlobalVariables.minSize;
        if (!GlobalVariables.paused)
            mainRigidbody.velocity = new Vector2(moveSpeed * tempRatio, 0);
        // Each change of simulateLerp, in either direction, plays one neutral-to-cheers pulse.
        if (manualLerp != simulateLerp)
        {
            manualLerp = simulateLerp;
            StartCoroutine(LerpColor(neutralColor, cheersColor, lerpSpeed, true));
        }
    }

    public void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            // An already touched NPC only pulses its colour again on player contact and raises no
            // events.
            if (touched)
            {
                switch(myNPCState)
                {
                    case NPCState.NEUTRAL:
                    case NPCState.BONUS:
                    case NPCState.CHEERS:
                    case NPCState.STARTUP:
                        StartCoroutine(LerpColor(mainSprite.color,cheersColor,lerpSpeed,true));
                        break;
                    default:
                        break;
                }
                return;
            }
            switch(myNPCState)
            {
                case NPCState.GRUMP:
                    Observer.OnGrumpTouched(this);
                    touched = true;
                    // Grump-touched is raised before game over; Audioness and NPCSpawner listen
                    // for it.
                    Observer.OnGameOver();
                    break;
                case NPCState.NEUTRAL:
                case NPCState.STARTUP:
                    Observer.OnNeutralTouched(this);
                    mainAnimator.Play("Cheers");
                    myNPCState = NPCState.CHEERS;
                    StartCoroutine(LerpColor(mainSprite.color,cheersColor,lerpSpeed,true));
                    touched = true;
                    break;
                case NPCState.BONUS:
                    Observer.OnBonusTouched(this);
                    mainAnimator.Play("Cheers");
                    myNPCState = NPCState.CHEERS;
                    // The NPC becomes CHEERS but fades to the bonus colour.
                    StartCoroutine(LerpColor(mainSprite.color,bonusColor,lerpSpeed,false));
                    touched = true;
                    break;
                default:
                    break;
            }
        }

        if (collision.gameObject.tag == "GrumpShot")
        {
            // Clearing touched lets this NPC be converted again and end the game if the player
            // touches it.
            touched = false;
            myNPCState = NPCState.GRUMP;
            mainAnimator.Play("Grump");
            StartCoroutine(LerpColor(mainSprite.color, grumpColor, lerpSpeed, false));
        }

        if (collision.gameObject.tag == "Shot")
        {
            // Touched NPCs ignore shots; STARTUP and CHEERS NPCs match no case here and stay as
            // they are.
            if (touched)
                return;
            switch(myNPCState)
            {
                case NPCState.GRUMP:
                case NPCState.NEUTRAL:
                    Observer.OnNeutralTouched(this);
                    mainAnimator.Play("Cheers");
                    myNPCState = NPCState.CHEERS;
                    // An NPC converted by a shot fades to the startup colour, not the cheers
                    // colour.
                    StartCoroutine(LerpColor(mainSprite.color,startupColor,lerpSpeed,false));
                    touched = true;
                    break;
                case NPCState.BONUS:
                    Observer.OnBonusTouched(this);
                    mainAnimator.Play("Cheers");
                    myNPCState = NPCState.CHEERS;
                    StartCoroutine(LerpColor(mainSprite.color,bonusColor,lerpSpeed,false));
                    touched = true;
                    break;
                default:
                    break;
            }
        }

        if (collision.gameObject.tag == "Bonus")
        {
            if (touched)
                return;
            switch(myNPCState)
            {
                case NPCState.GRUMP:
                case NPCState.NEUTRAL:
                    Observer.OnNeutralTouched(this);
                    mainAnimator.Play("Cheers");
                    myNPCState = NPCState.CHEERS;
                    StartCoroutine(LerpColor(mainSprite.color,bonusColor,lerpSpeed,false));
                    touched = true;
                    break;
                case NPCState.BONUS:
                    Observer.OnBonusTouched(this);
                    mainAnimator.Play("Cheers");
                    myNPCState = NPCState.CHEERS;
                    StartCoroutine(LerpColor(mainSprite.color,bonusColor,lerpSpeed,false));
                    touched = true;
                    break;
                default:
                    break;
            }
        }        
        if (collision.gameObject.tag == "NPCEater")
        {
            // Reaching the eater past the left edge returns the NPC through Despawn.
            Despawn();
        }
    }
}
