/*
 * Each segment plays an intro or outro when switched on or off, then settles into a looping idle
 * or flash animation chosen from its active and spend-highlight flags.
 */
using UnityEngine;

public class EnergyWheelSegmentRenderer : MonoBehaviour {
    public AnimationHandler2 animationHandler;

    bool active ;
    bool spendHighlighting ;

    public void SetActive(bool isActive)
    {
        this.active = isActive;
        var animation = "Intro";
        if (!this.active)
            animation = "Outro";

        // When the intro or outro ends, OnAnimationEnd calls SetAnimation to choose the looping
        // state.
        this.animationHandler.Play(animation, animation);
        animationHandler.OnAnimationEnd += OnAnimationEnd;
    }

    void OnAnimationEnd(string animationName)
    {
        this.SetAnimation();
    }

    public void SetHighlight(bool isHighlighted) {
        this.spendHighlighting= isHighlighted;
        this.SetAnimation();
    }

    SpriteRenderer _spriteRenderer;
    SpriteRenderer spriteRenderer
    {
        get
        {
            if (this._spriteRenderer == null) {
                this._spriteRenderer = GetComponent<SpriteRenderer>();
            }

            return this._spriteRenderer;
        }
    }

    /// <summary>
    /// The spend highlight takes priority: a valid flash on active segments and an invalid flash on
    /// inactive ones, and plain idle on or off otherwise.
    /// </summary>
    void SetAnimation()
    {
        if (this.spendHighlighting) {
            if (this.active) {
                this.animationHandler.Play("Flash_Valid", true);
            } else {
                this.animationHandler.Play("Flash_Invalid", true);
            }
        } else if (this.active) {
            this.animationHandler.Play("Idle_On", "Idle_On", true);
        } else {
            this.animationHandler.Play("Idle_Off", "Idle_Off", true);
        }
    }
}
