/*
 * Holds the crown table and answers two lookups: a crown by its position in the table, and the
 * best crown unlocked at a given rank. Init fills the table in ascending unlock-rank order, which
 * GetUnlock relies on.
 */
using System.Collections.Generic;
using UnityEngine;

public class RankCrowns : PersistentMonoSingleton<RankCrowns>
{
	public static string Bronze = "bronze";
	public static string Silver = "silver";
	public static string Gold = "gold";

	static List<RankCrown> crownList = new List<RankCrown>();

	public override void Init()
	{
		// Positions are 0 bronze (rank 30), 1 silver (rank 40) and 2 gold (rank 60).
		crownList.Add(new RankCrown(Bronze, RankCrownType.Bronze, "F38350", 30));
		crownList.Add(new RankCrown(Silver, RankCrownType.Silver, "AAC7DB", 40));
		crownList.Add(new RankCrown(Gold, RankCrownType.Gold, "FFCD00", 60));
	}

	/// <summary>
	/// Out-of-range numbers, including -1, return null rather than throwing.
	/// </summary>
	public RankCrown GetCrown(int typeNo)
	{
		if (typeNo >= 0 && typeNo < crownList.Count)
		{
			return crownList[typeNo];
		}
		else
		{
			return null;
		}
	}

	/// <summary>
	/// Returns the last table entry whose unlockRank is at most rank; for example, rank 45 gives
	/// silver and rank 29 gives null.
	/// </summary>
	public RankCrown GetUnlock(int rank)
	{
		RankCrown lastUnlock = null;
		for (int i = 0; i < crownList.Count; i++)
		{
			if (crownList[i].unlockRank <= rank)
			{
				lastUnlock = crownList[i];
			}
		}
		return lastUnlock;
	}

}
