using UnityEngine;

/// <summary>
/// Does a tween on Vector4
/// </summary>
public class Vector4Tween : TypeTween<Vector4>
{
    #region CONSTRUCTOR

    /// <summary>
    /// Constructor
    /// </summary>
    public Vector4Tween()
        : base("Un-named tween")
    {
    }

    /// <summary>
    /// Constructor
    /// </summary>
    public Vector4Tween(Vector4 myStartValue)
        : base(myStartValue, "Un-named tween")
    {
    }

    /// <summary>
    /// Constructor
    /// </summary>
    public Vector4Tween(
        Vector4 myStartValue,
        Vector4 myTargetValue,
        float myLength)
           : base(myStartValue, myTargetValue, myLength, "Un-named tween")
    {
    }

    /// <summary>
    /// Constructor
    /// </summary>
    public Vector4Tween(
        Vector4 myStartValue,
        Vector4 myTargetValue,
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
    protected override Vector4 Lerp(
        Vector4 myLastTarget,
        Vector4 myTarget,
        float lerp)
    {
        // Vector4.Lerp clamps the eased weight to 0..1. From (0,0,0,0) to (4,4,4,4), a curve value
        // of 0.5 gives (2,2,2,2). The blend always spans startValue to targetValue, whatever is
        // passed in.
        return Vector4.Lerp(startValue, targetValue, easingCurve.Evaluate(lerp));
    }

    /// <summary>
    /// Sets the delta value between the two input values.
    /// </summary>
    /// <param name="myLastValue">My last value.</param>
    /// <param name="myCurrentValue">My current value.</param>
    protected override void SetDeltaValue(Vector4 myLastValue, Vector4 myCurrentValue)
    {
        // This is the change since the previous step, not the total. For example, going from
        // (1,1,1,1) to (2,1,1,1) gives (1,0,0,0).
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
        // Base completion runs before OnComplete handlers.
        base.TweenComplete();

        // Null when nobody has subscribed, and then nothing is raised.
        if (OnComplete != null)
            OnComplete();
    }

    /// <summary>
    /// Called when the tween is interrupted.
    /// </summary>
    public override void Interrupt()
    {
        // Base interruption runs first.
        base.Interrupt();

        if (OnInterrupt != null)
            OnInterrupt();
    }

    #endregion
}
