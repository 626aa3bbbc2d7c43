using UnityEngine;

/// <summary>
/// Every constructor here gives the tween the label "Un-named tween".
/// </summary>
public class FloatTween : TypeTween<float>
{
    #region CONSTRUCTOR

    public FloatTween()
        : base("Un-named tween")
    {
    }

    public FloatTween(float myCurrentValue)
        : base(myCurrentValue, "Un-named tween")
    {
    }

    public FloatTween(
        float myStartValue,
        float myTargetValue,
        float myLength)
        : base(myStartValue, myTargetValue, myLength, "Un-named tween")
    {
    }

    public FloatTween(
        float myStartValue,
        float myTargetValue,
        float myLength,
        AnimationCurve myLerpCurve)
        : base(myStartValue, myTargetValue, myLength, myLerpCurve, "Un-named tween")
    {
    }

    #endregion

    #region INHERITED FUNCTIONS

    /// <summary>
    /// Lerp the values.
    /// </summary>
    /// <param name="myLastTarget">Start value.</param>
    /// <param name="myTarget">End value.</param>
    /// <param name="lerp">Lerp value between 0 and 1.</param>
    protected override float Lerp(
        float myLastTarget,
        float myTarget,
        float lerp)
    {
        // Mathf.Lerp clamps the eased weight to 0..1. From 0 to 10, a curve value of 0.8 gives 8,
        // and a curve overshoot of 1.2 gives 10, not 12.
        return Mathf.Lerp(startValue, targetValue, easingCurve.Evaluate(lerp));
    }

    /// <summary>
    /// Sets the delta value between the two input values.
    /// </summary>
    /// <param name="myLastValue">My last value.</param>
    /// <param name="myCurrentValue">My current value.</param>
    protected override void SetDeltaValue(float myLastValue, float myCurrentValue)
    {
        // This is the per-step change. For example, a last value of 3.5 and a current value of 5
        // give 1.5.
        deltaValue = myCurrentValue - myLastValue;
    }

    #endregion

    #region EVENTS

    public event OnInterruptEvent OnInterrupt;
    public event OnCompleteEvent OnComplete;

    #endregion

    #region FUNCTIONS

    /// <summary>
    /// Called when tween completes.
    /// </summary>
    public override void TweenComplete()
    {
        // Base completion runs before the OnComplete handlers.
        base.TweenComplete();

        // With no subscribers the event is null and nothing is raised.
        if (OnComplete != null)
            OnComplete();
    }

    /// <summary>
    /// Called when the tween is interrupted.
    /// </summary>
    public override void Interrupt()
    {
        base.Interrupt();

        // Skipped when no handler is attached.
        if (OnInterrupt != null)
            OnInterrupt();
    }

    #endregion
}
