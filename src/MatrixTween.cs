using UnityEngine;

/// <summary>
/// Does a tween on Matrix
/// </summary>
public class MatrixTween : TypeTween<Matrix4x4>
{
    #region CONSTRUCTOR

    /// <summary>
    /// Constructor
    /// </summary>
    public MatrixTween()
        : base("Un-named tween") 
    { 
    }

    /// <summary>
    /// Constructor
    /// </summary>
    public MatrixTween(Matrix4x4 myCurrentValue)
        : base(myCurrentValue, "Un-named tween")
    {
    }

    /// <summary>
    /// Constructor
    /// </summary>
    public MatrixTween(
        Matrix4x4 myStartValue,
        Matrix4x4 myTargetValue,
        float myLength)
        : base(myStartValue, myTargetValue, myLength, "Un-named tween")
    {
    }

    /// <summary>
    /// Constructor
    /// </summary>
    public MatrixTween(
        Matrix4x4 myStartValue,
        Matrix4x4 myTargetValue,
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
    protected override Matrix4x4 Lerp(
        Matrix4x4 myLastTarget,
        Matrix4x4 myTarget,
        float lerp)
    {
        // The curve remaps the time fraction before MatrixX.Lerp. Interpolation always spans
        // startValue to targetValue; the two parameters are ignored. A curve value of 0.25 yields
        // the matrix a quarter of the way from the start.
        return MatrixX.Lerp(startValue, targetValue, easingCurve.Evaluate(lerp));
    }

    /// <summary>
    /// Sets the delta value between the two input values.
    /// </summary>
    /// <param name="myLastValue">My last value.</param>
    /// <param name="myCurrentValue">My current value.</param>
    protected override void SetDeltaValue(Matrix4x4 myLastValue, Matrix4x4 myCurrentValue)
    {
        // This is the change since the previous step, with the current matrix first and the last
        // one second.
        deltaValue = MatrixX.Subtract(myCurrentValue, myLastValue);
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
        // Base completion runs before subscribers are notified.
        base.TweenComplete();

        // The event is null until something subscribes, so nothing is raised then.
        if (OnComplete != null)
            OnComplete();
    }

    /// <summary>
    /// Called when the tween is interrupted.
    /// </summary>
    public override void Interrupt()
    {
        // Base interruption runs before the OnInterrupt handlers.
        base.Interrupt();

        // This is skipped when no handler is attached.
        if (OnInterrupt != null)
            OnInterrupt();
    }

    #endregion
}
