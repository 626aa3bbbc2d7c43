using UnityEngine;

/// <summary>
/// Does a tween on Vector3
/// </summary>
public class Vector3Tween : TypeTween<Vector3>
{
    #region CONSTRUCTOR

    /// <summary>
    /// Constructor
    /// </summary>
    public Vector3Tween(string label = "")
        : base(label)
    {
    }

    /// <summary>
    /// Constructor
    /// </summary>
    public Vector3Tween(Vector3 myStartValue, string label = "")
        : base(myStartValue, label)
    {
    }

    /// <summary>
    /// Constructor
    /// </summary>
    public Vector3Tween(
        Vector3 myStartValue,
        Vector3 myTargetValue,
        float myLength,
        string label = "")
        : base(myStartValue, myTargetValue, myLength, label)
    {
    }

    /// <summary>
    /// Constructor
    /// </summary>
    public Vector3Tween(
        Vector3 myStartValue,
        Vector3 myTargetValue,
        float myLength,
        AnimationCurve myLerpCurve,
        string label = "")
        : base(myStartValue, myTargetValue, myLength, myLerpCurve, label)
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
    protected override Vector3 Lerp(
        Vector3 myLastTarget,
        Vector3 myTarget,
        float lerp)
    {
        // Vector3.Lerp clamps the eased weight to 0..1, so curve overshoot is cut at the target.
        // From (0,0,0) to (10,0,0), a curve value of 0.8 gives (8,0,0). Both parameters are
        // unused; the range is always startValue to targetValue.
        return Vector3.Lerp(startValue, targetValue, easingCurve.Evaluate(lerp));
    }

    /// <summary>
    /// Sets the delta value between the two input values.
    /// </summary>
    /// <param name="myLastValue">My last value.</param>
    /// <param name="myCurrentValue">My current value.</param>
    protected override void SetDeltaValue(Vector3 myLastValue, Vector3 myCurrentValue)
    {
        // This is the per-step change. For example, a last value of (1,2,0) and a current value of
        // (3,2,0) give (2,0,0).
        deltaValue = myCurrentValue - myLastValue;
    }

    #endregion

    #region EVENTS

    public event OnInterruptEvent OnInterrupt;
    public event OnCompleteEvent OnComplete;

    #endregion

    #region METHODS

    /// <summary>
    /// Called when tween completes.
    /// </summary>
    public override void TweenComplete()
    {
        // Base completion runs before subscribers are notified.
        base.TweenComplete();

        // Null with no subscribers, so nothing is raised then.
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
