using UnityEngine;

/// <summary>
/// Counts up from 0 to length while playing, advanced by Loop, then stops and raises OnComplete.
/// </summary>
public class Timer
{
	public delegate void OnCompleteEvent();
	public event OnCompleteEvent OnComplete;

	public float length;
	public float currentTime;
	public TimerState timerState = TimerState.Stopped;

	public Timer(float length)
	{
		this.length = length;
	}

	/// <summary>
	/// Starts again from 0.
	/// </summary>
	public void Start()
	{
		currentTime = 0f;
		timerState = TimerState.Playing;
	}

	public void Loop()
	{
		Loop(Time.deltaTime);
	}

	/// <summary>
	/// Only a playing timer advances. It completes on the Loop that reaches length.
	/// </summary>
	public void Loop(float deltaTime)
	{
		if (timerState != TimerState.Playing)
		{
			return;
		}

		currentTime += deltaTime;

		if (currentTime >= length)
		{
			currentTime = length;
			timerState = TimerState.Stopped;

			if (OnComplete != null)
				OnComplete();
		}
	}
}
