/*
 * Adds scorePerTouch to a running total on each neutral or bonus touch notification, then
 * broadcasts the new total through the score change event.
 */
using UnityEngine;

public class ScoreManager : MonoBehaviour
{
    private int score;
    public int scorePerTouch = 5;

    public void Awake()
    {
        Observer.neutralTouchedHandler += OnScoreUp;
        Observer.bonusTouchedHandler += OnScoreUp;
    }

    private void OnScoreUp(NPC npc)
    {
        this.score += this.scorePerTouch;
        Observer.OnScoreChange(this.score);
    }
}
