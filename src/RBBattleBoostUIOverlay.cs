using UnityEngine;
using UnityEngine.UI;
using TMPro;
using CustomUI;
using System;

/// <summary>
/// Boost banner that flashes the screen white, shows the name for 1.5 seconds, flashes again and
/// hides.
/// </summary>
public class RBBattleBoostUIOverlay : UIMenu 
{
    private const float AnimationTime = 1.5f;
    public event Action OnEnd;
    public AnimationHandler2 animationHandler;
    public Text titleLabel;

    private float animationTimer;

    public void Show(string boostName)
    {
        titleLabel.text = boostName;

        gameObject.SetActive(true);
        animationHandler.Play("Intro");
        UICamera.screenFade.SetColor(Color.white);
        UICamera.screenFade.Fade(Color.clear, 0.75f);
        animationTimer = AnimationTime;
    }

    private void Update()
    {
        if (animationTimer > 0)
        {
            animationTimer -= Time.deltaTime;
            // At or below zero, so a frame landing exactly on zero also ends it; the timer then
            // stays non-positive and EndAnimation fires only once.
            if (animationTimer <= 0)
            {
                EndAnimation();
            }
        }
    }

    private void EndAnimation()
    {
        UICamera.screenFade.SetColor(Color.white);
        UICamera.screenFade.Fade(Color.clear, 0.75f);
        gameObject.SetActive(false);

        if( OnEnd != null )
        {
            OnEnd();
        }
    }
}
