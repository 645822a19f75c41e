/*
 * Plays the warning text's show animation state whenever the warning-animation notification is
 * raised.
 */
using UnityEngine;

public class WarningAnimation : MonoBehaviour
{
    public Animator anim;

    private void Awake()
    {
        Observer.warningAnimationHandler += OnWarningAnimation;
    }

    private void OnWarningAnimation()
    {
        this.anim.Play("warningTextAnimation_Show");
    }
}
