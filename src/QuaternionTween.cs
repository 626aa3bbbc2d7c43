using UnityEngine;

/// <summary>
/// Does a tween on quaternions
/// </summary>
public class QuaternionTween : TypeTween<Quaternion>
{

    #region CONSTRUCTOR
    
    /// <summary>
    /// Constructor
    /// </summary>
    public QuaternionTween()
        : base("Un-named tween")
    {
    }

    /// <summary>
    /// Constructor
    /// </summary>
    public QuaternionTween(Quaternion myStartValue)
        : base(myStartValue, "Un-named tween")
    {
    }

    /// <summary>
    /// Constructor
    /// </summary>
    public QuaternionTween(
        Quaternion myStartValue,
        Quaternion myTargetValue,
        float myLength)
           : base(myStartValue, myTargetValue, myLength, "Un-named tween")
    {
    }

    /// <summary>
    /// Constructor
    /// </summary>
    public QuaternionTween(
        Quaternion myStartValue,
        Quaternion myTargetValue,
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
    protected override Quaternion Lerp(
        Quaternion myLastTarget,
        Quaternion myTarget,
        float lerp)
    {
        // Quaternion.Lerp clamps the eased weight to 0..1 and normalizes the result, so a curve
        // overshoot stops at the target rotation. The blend spans startValue to targetValue
        // regardless of the two parameters.
        return Quaternion.Lerp(startValue, targetValue, easingCurve.Evaluate(lerp));
    }

    /// <summary>
    /// Sets the delta value between the two input values.
    /// </summary>
    /// <param name="myLastValue">My last value.</param>
    /// <param name="myCurrentValue">My current value.</param>
    protected override void SetDeltaValue(Quaternion myLastValue, Quaternion myCurrentValue)
    {
        // Quaternion multiplication is not commutative, so swapping these operands changes
        // deltaValue.
        deltaValue = myCurrentValue * Quaternion.Inverse(myLastValue);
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
        // Base completion runs before OnComplete fires.
        base.TweenComplete();

        // The event is null with no subscribers, and completion then raises nothing.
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

        // Only raised when at least one handler is attached.
        if (OnInterrupt != null)
            OnInterrupt();
    }

    #endregion
}
