/*
 * Base for pop-ups that animate in and out through an AnimationHandler2. Intro activates the
 * object and plays the intro; Outro plays the outro and, when that animation ends, deactivates the
 * object, calls the subclass's DoEnd and raises OnOutroEnd.
 */
using System;
using UnityEngine;

public abstract class UIPopUp : MonoBehaviour
{
    public AnimationHandler2 animatorHandler;

    public event Action OnOutroEnd;

    protected void Intro()
    {
        gameObject.SetActive(true);
        animatorHandler.Play("Intro");
    }

    protected void Outro()
    {
        animatorHandler.Play("Outro");
        // The handler is attached on each Outro call and removed only when an animation named
        // Outro ends.
        animatorHandler.OnAnimationEnd += OnAnimationEnd;
    }

    protected abstract void DoEnd();

    private void OnAnimationEnd(string animationName)
    {
        if (animationName == "Outro")
        {
            animatorHandler.OnAnimationEnd -= OnAnimationEnd;

            gameObject.SetActive(false);
            DoEnd();

            if (OnOutroEnd != null)
            {
                OnOutroEnd();
            }
        }
    }
}
