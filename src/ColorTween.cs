using UnityEngine;

/// <summary>
/// Does a tween on Color. The blend mode given to Tween is kept for whoever draws the colour; the
/// tween itself always lerps straight from start to target.
/// </summary>
public class ColorTween : TypeTween<Color>
{
    #region CONSTRUCTOR

    public ColorTween(string label = "")
        : base(label)
    {
    }

    public ColorTween(Color myStartValue, string label = "")
        : base(myStartValue, label)
    {
    }

    public ColorTween(
        Color myStartValue,
        Color myTargetValue,
        float myLength,
        string label = "")
        : base(myStartValue, myTargetValue, myLength, label)
    {
    }

    public ColorTween(
        Color myStartValue,
        Color myTargetValue,
        float myLength,
        AnimationCurve myLerpCurve,
        string label = "")
        : base(myStartValue, myTargetValue, myLength, myLerpCurve, label)
    {
    }

    #endregion

    #region VARIABLES

    public ColorBlendMode blendMode = ColorBlendMode.Normal;

    #endregion

    #region INHERITED FUNCTIONS

    /// <summary>
    /// Lerp the values.
    /// </summary>
    /// <param name="myLastTarget">Start value.</param>
    /// <param name="myTarget">End value.</param>
    /// <param name="lerp">Lerp value between 0 and 1.</param>
    protected override Color Lerp(
        Color myLastTarget,
        Color myTarget,
        float lerp)
    {
        // Color.Lerp clamps the eased weight to 0..1, so the range is always startValue to
        // targetValue.
        return Color.Lerp(startValue, targetValue, easingCurve.Evaluate(lerp));
    }

    /// <summary>
    /// Sets the delta value between the two input values.
    /// </summary>
    /// <param name="myLastValue">My last value.</param>
    /// <param name="myCurrentValue">My current value.</param>
    protected override void SetDeltaValue(Color myLastValue, Color myCurrentValue)
    {
        deltaValue = myCurrentValue - myLastValue;
    }

    #endregion

    #region EVENTS

    public event OnInterruptEvent OnInterrupt;
    public event OnCompleteEvent OnComplete;

    #endregion

    #region METHODS

    /// <summary>
    /// Tweens between the two colours and keeps the mode they are to be blended with.
    /// </summary>
    public void Tween(Color myStartValue, Color myTargetValue, float myLength, ColorBlendMode myBlendMode)
    {
        blendMode = myBlendMode;
        Tween(myStartValue, myTargetValue, myLength);
    }

    /// <summary>
    /// Called when tween completes.
    /// </summary>
    public override void TweenComplete()
    {
        base.TweenComplete();

        if (OnComplete != null)
            OnComplete();
    }

    /// <summary>
    /// Called when the tween is interrupted.
    /// </summary>
    public override void Interrupt()
    {
        base.Interrupt();

        if (OnInterrupt != null)
            OnInterrupt();
    }

    #endregion
}
