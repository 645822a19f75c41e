/*
 * Switches UI panels and score text in response to game-flow notifications subscribed in Awake.
 * Title exit swaps the title for the tap screen, game start swaps tap for play, game over swaps
 * play for the game-over panel, and reset plays the fade animator's "on" state.
 */
using UnityEngine.UI;
using UnityEngine;

public class UIManager : MonoBehaviour
{
    public GameObject titleScreen;
    public GameObject tapScreen;
    public GameObject playScreen;
    public GameObject gameOverScreen;
    public Text scoreText;
    public Text finalScoreText;
    public Animator fade;

    private void Awake()
    {
        Observer.scoreChangeHandler += this.OnScoreUp;
        Observer.gameTitleExitedHandler += OnGameTitleExited;
        Observer.gameInitiatedHandler += OnGameInitiated;
        Observer.gameOverHandler += OnGameOver;
        Observer.gameResetHandler += OnGameReset;
    }
    private void OnScoreUp(int score)
    {
        // Both labels are updated together on every change, so the final score is already set when
        // the game-over panel appears; a score of 15 shows "score: 15".
        this.scoreText.text = "score: " + score;
        this.finalScoreText.text = "final score: " + score;
    }
    private void OnGameInitiated() {
        this.tapScreen.SetActive(false);
        this.playScreen.SetActive(true);
    }
    private void OnGameTitleExited() {
        this.titleScreen.SetActive(false);
        this.tapScreen.SetActive(true);
    }
    private void OnGameOver() {
        this.playScreen.SetActive(false);
        this.gameOverScreen.SetActive(true);
    }
    private void OnGameReset() {
        Debug.Log("Reset!");
        this.fade.Play("on");
    }
}
