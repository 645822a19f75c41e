/*
 * Raises the game-loaded event whenever the animator enters the state this behaviour is attached
 * to.
 */
using UnityEngine;

public class OnGameLoaded : StateMachineBehaviour
{
	override public void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Observer.OnGameLoaded();
	}
}
