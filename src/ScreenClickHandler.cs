/*
 * Drives the screen flow from left mouse clicks as a small state machine. Game loaded puts it at
 * TITLE; clicks then advance TITLE to MAIN to PLAY, raising title-exited and then game-initiated.
 * Game over moves it to END, where a click raises reset. Releasing the button during PLAY raises
 * the mouse-up notification.
 */
using UnityEngine;

public class ScreenClickHandler : MonoBehaviour
{
    public enum ScreenState
    {
        LOAD,
        TITLE,
        MAIN,
        PLAY,
        END,
        RESET
    }
    /// <summary>
    /// new ScreenState() is LOAD, the first value, so clicks do nothing until the game loaded
    /// notification arrives.
    /// </summary>
    public ScreenState screenState = new ScreenState();

    private void Awake()
    {
        Observer.gameLoadedHandler += OnGameLoaded;
        Observer.gameOverHandler += OnGameOver;
    }
    private void OnGameLoaded() {
        this.screenState = ScreenState.TITLE;
    }
    
    private void OnGameOver() {
        this.screenState = ScreenState.END;
    }

    private void Update()
    {
        if(Input.GetMouseButtonDown(0)) {
        switch(this.screenState) {
            case ScreenState.TITLE:
                 Observer.OnGameTitleExited();
                 this.screenState = ScreenState.MAIN;
                break;
            case ScreenState.MAIN:
                 Observer.OnGameInitiated();
                 this.screenState = ScreenState.PLAY;
                break;
            case ScreenState.PLAY:
                break;
            case ScreenState.END:
                 Observer.OnGameReset();
                 // RESET has no case of its own, so later clicks fall to default and are ignored
                 // until something sets the state again.
                 this.screenState = ScreenState.RESET;
                break;
            default:
                break;
          }
        }
        if(Input.GetMouseButtonUp(0)) {
          if(this.screenState == ScreenState.PLAY) {
            Observer.OnMouseUp();
          }
      }
    }
}
