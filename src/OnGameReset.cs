/*
 * On entering its animator state, clears the Observer's handlers and then reloads the current
 * scene.
 */
using UnityEngine;

public class OnGameReset : StateMachineBehaviour
{
	override public void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Observer.ResetHandlers();
        Application.LoadLevel(Application.loadedLevel);
	}
}
