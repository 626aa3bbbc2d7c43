using UnityEngine;

/// <summary>
/// Tweens a Rect. Every constructor without a label names it "Un-named tween".
/// </summary>
public class RectTween : TypeTween<Rect>
{
    #region CONSTRUCTOR

    /// <summary>
    /// Constructor
    /// </summary>
    public RectTween()
        : base("Un-named tween")
    {
    }

    /// <summary>
    /// Constructor
    /// </summary>
    public RectTween(Rect myStartValue)
        : base(myStartValue, "Un-named tween")
    {
    }

    /// <summary>
    /// Constructor
    /// </summary>
    public RectTween(
        Rect myStartValue,
        Rect myTargetValue,
        float myLength)
        : base(myStartValue, myTargetValue, myLength, "Un-named tween")
    {
    }

    /// <summary>
    /// Constructor
    /// </summary>
    public RectTween(
        Rect myStartValue,
        Rect myTargetValue,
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
    protected override Rect Lerp(
        Rect myLastTarget,
        Rect myTarget,
        float lerp)
    {
        // The eased fraction, not raw time, goes to RectX.Lerp, always from startValue to
        // targetValue. A curve giving 0.5 at a fraction of 0.3 means halfway there after 30% of
        // the length.
        return RectX.Lerp(startValue, targetValue, easingCurve.Evaluate(lerp));
    }

    /// <summary>
    /// Sets the delta value between the two input values.
    /// </summary>
    /// <param name="myLastValue">My last value.</param>
    /// <param name="myCurrentValue">My current value.</param>
    protected override void SetDeltaValue(Rect myLastValue, Rect myCurrentValue)
    {
        // This is the change since the last step, with the current rect first.
        deltaValue = RectX.Subtract(myCurrentValue, myLastValue);
    }

    #endregion

    #region EVENTS

    public event OnInterruptEvent OnInterrupt;
    public event OnCompleteEvent OnComplete;

    #endregion

    #region PUBLIC FUNCTIONS

    /// <summary>
    /// Called when tween completes.
    /// </summary>
    public override void TweenComplete()
    {
        // Base completion runs before OnComplete handlers.
        base.TweenComplete();

        // This is null when nobody has subscribed.
        if (OnComplete != null)
            OnComplete();
    }

    /// <summary>
    /// Called when the tween is interrupted.
    /// </summary>
    public override void Interrupt()
    {
        // Base interruption runs before OnInterrupt handlers.
        base.Interrupt();

        if (OnInterrupt != null)
            OnInterrupt();
    }

    #endregion
}
