using System;
using UnityEngine;

public class QuickBattleData
{
    public string id;
    public int index;
    public string name;
    public int userRobotHealth;
    public string aiRobotId;
    public int aiRobotHealth;
    public float aiPercentage;
    public int aiFuelDeckDifficultyLevel;
    public bool isAITokenDeckSimple;
    public int numAugments;
    public string robotUnlockId;

	/// <summary>
	/// Calculates the rank for a quick battle based off current index, health and overkill values.
	/// </summary>
	/// <returns>The quick battle rank.</returns>
	/// <param name="index">Index.</param>
	/// <param name="healthValue">Health value.</param>
	/// <param name="maxHealthValue">Max health value.</param>
	/// <param name="overkillValue">Overkill value.</param>
	public static int CalculateQuickBattleRank(int index, int healthValue, int maxHealthValue, int overkillValue)
	{
		int healthRank = RetrieveHealthRank(index, healthValue, maxHealthValue);
		int overkillRank = RetrieveOverkillRank(index, overkillValue);

		// The final star count is the lower of the health rank and the overkill rank. A loss, with
		// zero health, gives 0 stars.
		return Mathf.Min(healthRank, overkillRank);
	}

	/// <summary>
	/// Retrieves the health rank.
	/// </summary>
	/// <returns>The health rank.</returns>
	/// <param name="index">Index.</param>
	/// <param name="healthValue">Health value.</param>
	/// <param name="maxHealthValue">Max health value.</param>
	private static int RetrieveHealthRank(int index, int healthValue, int maxHealthValue)
	{
		if (healthValue > 0)
		{
			// Dividing as float avoids integer truncation. A zero maxHealthValue gives infinity,
			// which counts as 3 stars.
			float healthPercentage = healthValue / (float)maxHealthValue;
			// The threshold drops by 0.0732 per index. At index 0, 3 stars need 71% health and 2
			// stars need 35.5%. At index 5, they need about 34.4% and 17.2%.
			float threeStarThreshold = 0.71f - 0.0732f * index;
			float twoStarThreshold = threeStarThreshold;
			float oneStarThreshold = twoStarThreshold / 2f;

			Debug.Log("Health % threshold for 3 stars: " + threeStarThreshold);
			Debug.Log("Health % threshold for 2 stars: " + oneStarThreshold);

			if (healthPercentage >= threeStarThreshold)
			{
				return 3;
			}
			else if (healthPercentage >= oneStarThreshold)
			{
				return 2;
			}
			else
			{
				return 1;
			}

		}
		else
		{
			return 0;
		}

	}

	/// <summary>
	/// Retrieves the overkill rank.
	/// </summary>
	/// <returns>The overkill rank.</returns>
	/// <param name="index">Index.</param>
	/// <param name="overkillValue">Overkill value.</param>
	private static int RetrieveOverkillRank(int index, int overkillValue)
	{


		// At index 0, 3 stars need an overkill of 8 and 2 stars need 4. At index 6, 3 stars need
		// 6, from 6.02, and 2 stars need 3.
		float threeStarOverkill = 8 - 0.33f * index;
		int threeStarOverkillThreshold = Mathf.RoundToInt(threeStarOverkill);
		int twoStarOverkillThreshold = Mathf.RoundToInt(threeStarOverkill / 2f);

		Debug.Log("Overkill threshold for 3 stars: " + threeStarOverkillThreshold);
		Debug.Log("Overkill threshold for 2 stars: " + twoStarOverkillThreshold);


		// The overkill rank never goes below 1, so only health can produce 0 stars.
		if (overkillValue >= threeStarOverkillThreshold)
		{
			return 3;
		}
		else if (overkillValue >= twoStarOverkillThreshold)
		{
			return 2;
		}
		else
		{
			return 1;
		}
	}
}
