/*
 * Holds shared game state: the static pause flag and zoom limits read by other components, plus
 * the player's shot cooldown. The game-initiated event shows the player and unpauses, game over
 * hides the player, and reset pauses again.
 */
using UnityEngine;

public class GlobalVariables : MonoBehaviour 
{
    public GameObject mPlayer;
    public GameObject bonusSphere;
    private float TTShoot = 5.0f;
    public float shotTimer;
    public static bool paused = true;
    public static float maxSize = 4.0f;
    public static float minSize = 2.0f;

    void Awake()
    {
        Observer.gameInitiatedHandler += OnGameInitiated;
        Observer.gameOverHandler      += OnGameOver;
        Observer.gameResetHandler     += OnGameReset;
        Observer.mouseUpHandler       += OnMouseUp;
    }

    void OnGameInitiated()
    {
        mPlayer.SetActive(true);
        paused            = false;
    }

    void OnGameOver()
    {
        mPlayer.SetActive(false);
    }

    void OnGameReset()
    {
        paused = true;
    }

    void OnMouseUp()
    {
        // A mouse release shoots only once the cooldown has filled to five seconds; each unpaused
        // frame adds frame time and reports progress to the shot bar.
        if (shotTimer >= TTShoot)
        {
            Observer.OnShot(mPlayer.transform.position);
            shotTimer = 0.0f;
        }
    }

    void Update()
    {
        if (paused)
            return;

        if (shotTimer < TTShoot)
        {
            shotTimer += Time.deltaTime;
            Observer.OnShotBar(shotTimer);
        }
    }
}
