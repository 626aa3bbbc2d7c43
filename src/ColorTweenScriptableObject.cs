/*
 * Exposes one Color tween configuration on a ScriptableObject, so a start color, target color,
 * duration and easing curve can be kept in an asset rather than in scene code.
 */
using UnityEngine;

public class ColorTweenScriptableObject : ScriptableObject 
{
	public ColorTweenProperties tweenProperties;
	
	/// <summary>
	/// Serializable so Unity saves the nested properties with the asset and shows them in its
	/// inspector.
	/// </summary>
	[System.Serializable]
	public class ColorTweenProperties : TweenProperties<Color>
	{
		public ColorTweenProperties(Color startValue, float tweenTime) : base(startValue, tweenTime)
		{
		}
		public ColorTweenProperties(Color startValue, Color targetValue, float tweenTime) : base(startValue, targetValue, tweenTime)
		{
		}
		public ColorTweenProperties(Color startValue, Color targetValue, float tweenTime, AnimationCurve easingCurve) : base(startValue, targetValue, tweenTime, easingCurve)
		{
		}
	}
}
