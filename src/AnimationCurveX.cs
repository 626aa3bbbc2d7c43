using UnityEngine;

/// <summary>
/// Ready-made easing curves over time 0..1 and value 0..1.
/// </summary>
public static class AnimationCurveX
{
	/// <summary>
	/// Starts and ends slowly. A new curve each time, so a tween that changes it changes no other.
	/// </summary>
	public static AnimationCurve easeInOut
	{
		get { return AnimationCurve.EaseInOut(0f, 0f, 1f, 1f); }
	}
}
