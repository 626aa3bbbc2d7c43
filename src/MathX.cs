using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Number helpers for AI scoring, prices and simple animation.
/// </summary>
public static class MathX
{
	/// <summary>
	/// Each Vector2 is (value, weight). Returns the sum of value * weight divided by the sum of the
	/// weights, e.g. (1, 0.6) and (0.5, 0.4) give 0.8.
	/// </summary>
	public static float WeightedAverage(List<Vector2> valueWeightList)
	{
		float weightedSum = 0f;
		float weightSum = 0f;
		for (int i = 0; i < valueWeightList.Count; i++)
		{
			weightedSum += valueWeightList[i].x * valueWeightList[i].y;
			weightSum += valueWeightList[i].y;
		}
		return weightedSum / weightSum;
	}

	/// <summary>
	/// Maps value from min..max onto 0..1, clamped; e.g. 5 in 0..10 gives 0.5.
	/// </summary>
	public static float Normalize(float min, float max, float value)
	{
		return Mathf.Clamp01((value - min) / (max - min));
	}

	/// <summary>
	/// Rounds value to the nearest multiple of nearest, e.g. 787.5 to the nearest 100 gives 800.
	/// </summary>
	public static int RoundToNearestInt(float value, float nearest)
	{
		return Mathf.RoundToInt(Mathf.Round(value / nearest) * nearest);
	}

	public static int RoundToInt(float value)
	{
		return Mathf.RoundToInt(value);
	}

	public static int FloorToInt(float value)
	{
		return Mathf.FloorToInt(value);
	}

	/// <summary>
	/// The change in percent that a ratio stands for: 1.2 gives 20, 0.8 gives -20.
	/// </summary>
	public static float PercentageChange(float ratio)
	{
		return (ratio - 1f) * 100f;
	}

	/// <summary>
	/// The value with its sign, for showing a change: 20 gives "+20", -20 gives "-20", 0 gives "0".
	/// </summary>
	public static string FormattedValue(int value)
	{
		return value > 0 ? "+" + value : value.ToString();
	}

	/// <summary>
	/// Swings smoothly between min and max and back as time grows, one full swing every 2π, starting
	/// halfway between them.
	/// </summary>
	public static float OscellateRepeating(float time, float min, float max)
	{
		return min + (max - min) * (Mathf.Sin(time) + 1f) * 0.5f;
	}
}
