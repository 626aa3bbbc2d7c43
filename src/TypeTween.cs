using UnityEngine;

/// <summary>
/// Moves a value of type T from startValue to targetValue over length seconds, eased by
/// easingCurve. Loop advances it by the time it is given and returns the new value; subclasses
/// say how to lerp and subtract their type.
/// </summary>
public abstract class TypeTween<T>
{
	#region Variables
	public string label;

	public T startValue;
	public T targetValue;
	public T currentValue;
	/// <summary>
	/// Change of currentValue made by the last Loop.
	/// </summary>
	public T deltaValue;

	public AnimationCurve easingCurve;

	public float length;
	public float currentTime;

	public bool tweening;
	#endregion

	#region CONSTRUCTOR

	protected TypeTween(string label)
	{
		this.label = label;
		easingCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
	}

	/// <summary>
	/// Holds the value without tweening it.
	/// </summary>
	protected TypeTween(T myCurrentValue, string label)
		: this(label)
	{
		startValue = myCurrentValue;
		targetValue = myCurrentValue;
		currentValue = myCurrentValue;
	}

	protected TypeTween(T myStartValue, T myTargetValue, float myLength, string label)
		: this(label)
	{
		Tween(myStartValue, myTargetValue, myLength);
	}

	protected TypeTween(T myStartValue, T myTargetValue, float myLength, AnimationCurve myLerpCurve, string label)
		: this(label)
	{
		Tween(myStartValue, myTargetValue, myLength, myLerpCurve);
	}

	#endregion

	#region ABSTRACT FUNCTIONS

	protected abstract T Lerp(T myLastTarget, T myTarget, float lerp);

	protected abstract void SetDeltaValue(T myLastValue, T myCurrentValue);

	#endregion

	#region FUNCTIONS

	/// <summary>
	/// Tweens from the current value, keeping the easing curve.
	/// </summary>
	public void Tween(T myTargetValue, float myLength)
	{
		Tween(currentValue, myTargetValue, myLength, easingCurve);
	}

	public void Tween(T myTargetValue, float myLength, AnimationCurve myLerpCurve)
	{
		Tween(currentValue, myTargetValue, myLength, myLerpCurve);
	}

	public void Tween(T myStartValue, T myTargetValue, float myLength)
	{
		Tween(myStartValue, myTargetValue, myLength, easingCurve);
	}

	/// <summary>
	/// A tween still running is interrupted first.
	/// </summary>
	public void Tween(T myStartValue, T myTargetValue, float myLength, AnimationCurve myLerpCurve)
	{
		if (tweening)
		{
			Interrupt();
		}

		startValue = myStartValue;
		targetValue = myTargetValue;
		currentValue = myStartValue;
		SetDeltaValue(myStartValue, myStartValue);
		length = myLength;
		easingCurve = myLerpCurve;
		currentTime = 0f;
		tweening = true;
	}

	/// <summary>
	/// Advances the tween; completes it once currentTime reaches length, so a length of 0 completes
	/// on the first Loop. Without a tween running it returns the value unchanged.
	/// </summary>
	public T Loop(float deltaTime)
	{
		if (!tweening)
		{
			return currentValue;
		}

		currentTime += deltaTime;
		float lerp = length > 0f ? Mathf.Clamp01(currentTime / length) : 1f;

		T lastValue = currentValue;
		currentValue = Lerp(startValue, targetValue, lerp);
		SetDeltaValue(lastValue, currentValue);

		if (lerp >= 1f)
		{
			TweenComplete();
		}

		return currentValue;
	}

	public virtual void TweenComplete()
	{
		tweening = false;
	}

	public virtual void Interrupt()
	{
		tweening = false;
	}

	#endregion
}
