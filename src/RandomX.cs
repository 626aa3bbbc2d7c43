using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Random choices built on UnityEngine.Random.
/// </summary>
public static class RandomX
{
	/// <summary>
	/// An index into weights, picked with a chance proportional to its weight; the weights need
	/// not sum to 1. { 0.9, 0.1 } gives 0 nine times in ten.
	/// </summary>
	public static int WeightedIndex(List<float> weights)
	{
		float total = 0f;
		for (int i = 0; i < weights.Count; i++)
		{
			total += weights[i];
		}
		float pick = Random.value * total;
		for (int i = 0; i < weights.Count; i++)
		{
			pick -= weights[i];
			if (pick < 0f)
			{
				return i;
			}
		}
		return weights.Count - 1;
	}

	/// <summary>
	/// An index below count where earlier indexes are likelier: index i has weight count - i, so
	/// for 3 the chances are 3/6, 2/6 and 1/6.
	/// </summary>
	public static int AutoWeightedIndex(int count)
	{
		List<float> weights = new List<float>(count);
		for (int i = 0; i < count; i++)
		{
			weights.Add(count - i);
		}
		return WeightedIndex(weights);
	}

	/// <summary>
	/// True with the given probability, e.g. 0.75 is true three times in four.
	/// </summary>
	public static bool Chance(float probability)
	{
		return Random.value < probability;
	}

	/// <summary>
	/// From min up to but not including max, like Random.Range on ints: (1, 11) gives 1 to 10.
	/// </summary>
	public static int RangeInt(int min, int max)
	{
		return Random.Range(min, max);
	}

	public static float RangeFloat(float min, float max)
	{
		return Random.Range(min, max);
	}

	/// <summary>
	/// value moved at random by up to ± percentage of itself and rounded: (100, 0.15) gives 85 to 115.
	/// </summary>
	public static int PercentageRangeInt(int value, float percentage)
	{
		return Mathf.RoundToInt(value * Random.Range(1f - percentage, 1f + percentage));
	}
}
