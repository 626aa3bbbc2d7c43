using UnityEngine;

/// <summary>
/// Settings of a tween kept as data, so they can be edited in an asset: the values, the time and
/// the easing curve.
/// </summary>
[System.Serializable]
public class TweenProperties<T>
{
	public T startValue;
	public T targetValue;
	public float tweenTime;
	public AnimationCurve easingCurve;

	public TweenProperties(T startValue, float tweenTime)
	{
		this.startValue = startValue;
		this.tweenTime = tweenTime;
	}

	public TweenProperties(T startValue, T targetValue, float tweenTime)
		: this(startValue, tweenTime)
	{
		this.targetValue = targetValue;
	}

	public TweenProperties(T startValue, T targetValue, float tweenTime, AnimationCurve easingCurve)
		: this(startValue, targetValue, tweenTime)
	{
		this.easingCurve = easingCurve;
	}
}
