using UnityEngine;

/// <summary>
/// Does a tween on Bounds
/// </summary>
public class BoundsTween : TypeTween<Bounds>
{
    #region CONSTRUCTOR

    /// <summary>
    /// Constructor
    /// </summary>
    public BoundsTween()
        : base("Un-named tween")
    {
    }


    /// <summary>
    /// Constructor
    /// </summary>
    public BoundsTween(Bounds myStartValue)
        : base(myStartValue, "Un-named tween")
    {
    }

    /// <summary>
    /// Constructor
    /// </summary>
    public BoundsTween(
        Bounds myStartValue,
        Bounds myTargetValue,
        float myLength)
        : base(myStartValue, myTargetValue, myLength, "Un-named tween")
    {
    }

    /// <summary>
    /// Constructor
    /// </summary>
    public BoundsTween(
        Bounds myStartValue,
        Bounds myTargetValue,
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
    protected override Bounds Lerp(
        Bounds myLastTarget,
        Bounds myTarget,
        float lerp)
    {
        // The easing curve first maps the 0-1 time fraction to a blend weight, and the blend
        // always runs from startValue to targetValue; the two parameters are not used. For
        // example, a curve giving 0.8 at a fraction of 0.5 places the result 80% of the way to the
        // target.
        return BoundsX.Lerp(startValue, targetValue, easingCurve.Evaluate(lerp));
    }

    /// <summary>
    /// Sets the delta value between the two input values.
    /// </summary>
    /// <param name="myLastValue">My last value.</param>
    /// <param name="myCurrentValue">My current value.</param>
    protected override void SetDeltaValue(Bounds myLastValue, Bounds myCurrentValue)
    {
        // This is the change since the previous step, not since the start, so the current value
        // must come first.
        deltaValue = BoundsX.Subtract(myCurrentValue, myLastValue);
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
        // Base completion runs before subscribers are notified, so handlers run after it.
        base.TweenComplete();

        // The event is null when nobody has subscribed, and then completion raises nothing.
        if (OnComplete != null)
            OnComplete();
    }

    /// <summary>
    /// Called when the tween is interrupted.
    /// </summary>
    public override void Interrupt()
    {
        // Base interruption runs first, then subscribers are notified.
        base.Interrupt();

        if (OnInterrupt != null)
            OnInterrupt();
    }

    #endregion
}
