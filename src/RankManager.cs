/*
 * Tracks the player's rank from a star count stored in GameSaveManager. A win adds one to three
 * stars depending on the streak, and a loss removes one. Rank is recomputed from stars on every
 * read through NumStarsToRank, where the cost of a rank grows from one to five stars along a cubic
 * ease-out. A rank-up checks crown unlocks in RankCrowns, wins check rank achievements, and both
 * wins and losses upload total stars to a leaderboard. UpdateSeason shrinks stars for a new season
 * and moves the crown into prevSeasonCrown, while Init builds the table of ranks at which robots
 * unlock.
 */
using System.Collections.Generic;
using UnityEngine;

public class RankManager : PersistentMonoSingleton<RankManager>
{
	/// <summary>
	/// Rank at which the new-season reward reaches its maximum; higher ranks are clamped to it.
	/// </summary>
	const int MaxRankForSeason = 70;
	/// <summary>
	/// Rank granted at season change for having reached MaxRankForSeason.
	/// </summary>
	const int NewSeasonMaxRankReward = 35;

	const int minStarsPerWin = 1;
	const int maxStarsPerWin = 3;

	/// <summary>
	/// Upper bound on the stars a single rank can cost.
	/// </summary>
	const int maxStarsPerRank = 5;

	const int minRanksPerUnlock = 1;
	/// <summary>
	/// Upper bound on the ranks between two robot unlocks.
	/// </summary>
	const int maxRanksPerUnlock = 4;

	List<int> robotUnlockRanks;
	public Dictionary<string, int> robotUnlocks;

	public int Rank
	{
		get
		{
			// Not cached; each read walks the ranks from 1.
			int currentNumStars = GameSaveManager.RetrieveIntValue(GameSaveDataId.stars);
			var r = NumStarsToRank(currentNumStars);
			return r;
		}
	}

	public int Stars { get { return GameSaveManager.RetrieveIntValue(GameSaveDataId.stars); } }
	public int TotalStars { get { return GameSaveManager.RetrieveIntValue(GameSaveDataId.totalStars); } }
	public int WinsInARow { get { return GameSaveManager.RetrieveIntValue(GameSaveDataId.winsInARow); } }
	public string SeasonId { get { return GameSaveManager.RetrieveStringValue(GameSaveDataId.seasonId); } }

	/// <summary>
	/// Null when the resolved crown number is outside the table, such as -1.
	/// </summary>
	public RankCrown CurrentCrown { get { return RankCrowns.Instance.GetCrown(CurrentCrownTypeNo); } }
	public int CurrentCrownTypeNo
	{
		get
		{
			int currentCrown = GameSaveManager.RetrieveIntValue(GameSaveDataId.crown);
			int prevSeasonCrown = GameSaveManager.RetrieveIntValue(GameSaveDataId.prevSeasonCrown);
			// The higher of this season's and last season's crown, so a crown kept from last
			// season shows until this season earns a better one.
			int realCrown = currentCrown > prevSeasonCrown ? currentCrown : prevSeasonCrown;
			return realCrown;
		}
	}

	public int StarsPerWin
	{
		get
		{
			int winsInARow = GameSaveManager.RetrieveIntValue(GameSaveDataId.winsInARow);
			// Clamped streak: 0 or 1 wins give 1, 2 gives 2, and 3 or more give 3.
			return Mathf.Clamp(winsInARow, minStarsPerWin, maxStarsPerWin);
		}
	}

	/// <summary>
	/// Stars earned inside the current rank. Example: 3 stars is rank 3, which costs 2 to reach, so
	/// this returns 1.
	/// </summary>
	public static int RetrieveRankNumStars(int currentNumStars)
	{
		int oldRank = NumStarsToRank(currentNumStars);
		int numStarsNeeded = RankToNumStars(oldRank);
		int rankMaxSubRank = currentNumStars - numStarsNeeded;
		return rankMaxSubRank;
	}

	public override void Init()
	{
		Debug.Log("RankManager Init");

		for (int i = 0; i < MaxRankForSeason; i++)
		{
			// Each call rebuilds both unlock collections from scratch, sized by the rank-unlocked
			// character list.
			GenerateRobotUnlocksList(
			CharacterId.online2PRankUnlockedCharacterIdList.Count);
		}
	}

	/// <summary>
	/// Clears stars and win counters; crown and season values are left as they are.
	/// </summary>
	public void ResetRank()
	{
		GameSaveManager.StoreIntValue(GameSaveDataId.stars, 0);
		GameSaveManager.StoreIntValue(GameSaveDataId.totalStars, 0);
		GameSaveManager.StoreIntValue(GameSaveDataId.winsInARow, 0);
		GameSaveManager.StoreIntValue(GameSaveDataId.winsInTotal, 0);
	}

	/// <summary>
	/// Rank is read before stars are overwritten, so the reward depends on the old rank. The crown
	/// resets to -1 while its previous value moves to prevSeasonCrown, which CurrentCrownTypeNo
	/// still shows.
	/// </summary>
	public void UpdateSeason(string newSeasonId)
	{
		int oldRank = Rank;
		int currentNumStars = GameSaveManager.RetrieveIntValue(GameSaveDataId.stars);
		int currentCrown = GameSaveManager.RetrieveIntValue(GameSaveDataId.crown);
		GameSaveManager.StoreStringValue(GameSaveDataId.seasonId, newSeasonId);
		// Reset your rank down to be worse based on how good your rank was this season
		GameSaveManager.StoreIntValue(GameSaveDataId.stars, RetrieveNewSeasonStarReward(Rank));
		GameSaveManager.StoreIntValue(GameSaveDataId.winsInARow, 0);
		GameSaveManager.StoreIntValue(GameSaveDataId.winsInTotal, 0);

		GameSaveManager.StoreIntValue(GameSaveDataId.prevSeasonCrown, currentCrown);
		GameSaveManager.StoreIntValue(GameSaveDataId.crown, -1);
	}

	/// <summary>
	/// Scales the old rank linearly into 0..35 and returns the stars that reach that rank. Example:
	/// rank 7 gives 7/70 × 35 = 3.5, floored to 3, and RankToNumStars(3) is 2 stars.
	/// </summary>
	public static int RetrieveNewSeasonStarReward(int oldRank)
	{
		float oldRankT = (float)(oldRank) / (float)MaxRankForSeason;
		oldRankT = Mathf.Clamp(oldRankT, 0f, 1f);
		int newRank = Mathf.FloorToInt(oldRankT * NewSeasonMaxRankReward);
		return RankToNumStars(newRank);
	}

	public void AddWin()
	{
		int oldRank = Rank;

		// The streak is incremented before the award, so the first win of a streak earns 1 star,
		// the second 2 and any later one 3.
		int winsInARow = GameSaveManager.RetrieveIntValue(GameSaveDataId.winsInARow) + 1;
		int winsInTotal = GameSaveManager.RetrieveIntValue(GameSaveDataId.winsInTotal) + 1;
		GameSaveManager.StoreIntValue(GameSaveDataId.winsInARow, (winsInARow));
		GameSaveManager.StoreIntValue(GameSaveDataId.winsInTotal, winsInTotal);

		int earnedStars = Mathf.Clamp(winsInARow, minStarsPerWin, maxStarsPerWin);
		int currentNumStars = GameSaveManager.RetrieveIntValue(GameSaveDataId.stars) + earnedStars;
		int currentNumTotalStars = GameSaveManager.RetrieveIntValue(GameSaveDataId.totalStars) + earnedStars;
		GameSaveManager.StoreIntValue(GameSaveDataId.stars, currentNumStars);
		GameSaveManager.StoreIntValue(GameSaveDataId.totalStars, currentNumTotalStars);

		int newRank = Rank;

		// The crown check runs only when the rank increases.
		if (newRank > oldRank)
		{
			CheckCrownGain(newRank);
		}

		OnScreenLog.Add("AddWin: stars = " + currentNumStars + ", totalStars = " + currentNumTotalStars + ", rank = " +
			newRank + ", earnedStars = " + earnedStars + ", winsInARow = " +
			winsInARow);

		CheckAchievementsUnlocked();

		// The leaderboard receives totalStars, which, unlike stars, UpdateSeason does not change.
		PlatformManager.Instance.UploadLeaderboardScore(Leaderboards.Stars, currentNumTotalStars);
	}

	public void AddLoss()
	{
		int oldRank = Rank;
		GameSaveManager.StoreIntValue(GameSaveDataId.winsInARow, 0);

		int currentNumStars = GameSaveManager.RetrieveIntValue(GameSaveDataId.stars);
		int currentNumTotalStars = GameSaveManager.RetrieveIntValue(GameSaveDataId.totalStars);
		// Floors at zero: with 0 stars, the clamp range is 0..0.
		currentNumStars = Mathf.Clamp(currentNumStars - 1, 0, currentNumStars);
		currentNumTotalStars = Mathf.Clamp(currentNumTotalStars - 1, 0, currentNumTotalStars);
		GameSaveManager.StoreIntValue(GameSaveDataId.stars, currentNumStars);
		GameSaveManager.StoreIntValue(GameSaveDataId.totalStars, currentNumTotalStars);

		int newRank = Rank;

		PlatformManager.Instance.UploadLeaderboardScore(Leaderboards.Stars, currentNumTotalStars);
	}

	/// <summary>
	/// Ranks are 1-based. Rank 0 throws; a rank past the list end unlocks nothing.
	/// </summary>
	public bool CheckRobotUnlock(int rank)
	{
		// The index is rank - 1 because the list stores rank 1 at position 0; -1 entries are ranks
		// with no robot.
		if (rank > robotUnlockRanks.Count || robotUnlockRanks[rank - 1] == -1) return false;

		return true;
	}

	public int GetRobotUnlockForRank(int rank)
	{
		// Returns the robot index stored for that rank, or -1 for padding ranks and for ranks past
		// the end of the list.
		return rank > robotUnlockRanks.Count ? -1 : robotUnlockRanks[rank - 1];
	}

	#region Private

	/// <summary>
	/// Only ever raises the stored crown. newUnlockedCrown is written only when the gained crown
	/// also beats last season's, so a crown already held last season is not flagged again.
	/// </summary>
	void CheckCrownGain(int newRank)
	{
		var unlock = RankCrowns.Instance.GetUnlock(newRank);
		if (unlock != null)
		{
			int currentCrown = GameSaveManager.RetrieveIntValue(GameSaveDataId.crown);
			// The enum's integer value is compared with the stored crown number.
			int unlockCrown = (int)unlock.type;
			if (unlockCrown > currentCrown)
			{
				// CrownGain!!!
				GameSaveManager.StoreIntValue(GameSaveDataId.crown, unlockCrown);
				// store for Rank Overlay and to ensure user gets single packet if works down after updating season
				int prevSeasonCrown = GameSaveManager.RetrieveIntValue(GameSaveDataId.prevSeasonCrown);
				if (unlockCrown > prevSeasonCrown)
				{
					GameSaveManager.StoreIntValue(GameSaveDataId.newUnlockedCrown, unlockCrown);
				}
				Debug.Log("Gained a crown: " + unlock.id);
			}
		}
	}

	/// <summary>
	/// Builds a rank-ordered list in which each robot follows some -1 padding entries, and maps
	/// each character id to the 1-based rank of its entry. Example with 10 robots: robot 0 gets
	/// NumRanksForRobotUnlock(0, 10) + 1 = 2 padding entries, so it sits at position 2 and unlocks
	/// at rank 3.
	/// </summary>
	void GenerateRobotUnlocksList(int nRobots)
	{
		robotUnlockRanks = new List<int>();
		robotUnlocks = new Dictionary<string, int>();

		for (int i = 0; i < nRobots; ++i)
		{
			int numRanksForRobot = NumRanksForRobotUnlock(i, nRobots) + 1;

			// NumRanksForRobotUnlock returns at most 4, so after adding one this caps the gap at
			// 4.
			if (numRanksForRobot > maxRanksPerUnlock)
			{
				numRanksForRobot = maxRanksPerUnlock;
			}

			for (int j = 0; j < numRanksForRobot; ++j)
			{
				robotUnlockRanks.Add(-1);
			}

			robotUnlockRanks.Add(i);
			// The count after adding equals the 1-based rank of this entry. Dictionary.Add throws
			// if a character id appears twice.
			robotUnlocks.Add(CharacterId.online2PRankUnlockedCharacterIdList[i], robotUnlockRanks.Count);
		}
	}



	/// <summary>
	/// Unlocks every rank achievement whose value is at most the current rank, including ones
	/// already met on earlier wins.
	/// </summary>
	void CheckAchievementsUnlocked()
	{
		foreach (AchievementData achievement in Achievements.ReachedRankAchievementList)
		{
			if (Rank >= achievement.value)
			{
				PlatformManager.Instance.UnlockAchievement(achievement);
			}
		}

		PlatformManager.Instance.UpdateStatValue("Rank", Rank, false);
	}
	#endregion Private



	#region Static Utils

	/// <summary>
	/// Cubic ease-out: returns b at t = 0 and b + c at t = d, rising fast at first and flattening
	/// toward the end; past d it keeps rising.
	/// </summary>
	static float CubicEaseOut(float t, float b, float c, float d)
	{
		t /= d;
		t--;
		return c * (t * t * t + 1) + b;
	}

	/// <summary>
	/// Walks the ranks from 1, paying each rank's cost while enough stars remain; 0 or negative
	/// stars give rank 1. Example: 3 stars pays 1 for rank 1 and 1 for rank 2, then cannot pay 2,
	/// so the result is 3.
	/// </summary>
	public static int NumStarsToRank(int numStars)
	{
		int curRank = 1;

		int numStarsLeft = numStars;

		while (numStarsLeft > 0)
		{
			int numStarsForNextRank = NumStarsForNextRank(curRank);

			if (numStarsLeft >= numStarsForNextRank)
			{
				numStarsLeft -= numStarsForNextRank;
				curRank++;
			}
			else
			{
				break;
			}
		}

		return curRank;
	}

	/// <summary>
	/// Inverse of NumStarsToRank: the total cost of ranks 1 to rank - 1. Rank 1 or less costs 0,
	/// and rank 3 costs 1 + 1 = 2.
	/// </summary>
	public static int RankToNumStars(int rank)
	{
		int totalStarsForRank = 0;

		for (int i = 0; i < rank - 1; ++i)
		{
			int numStarsForNextRank = NumStarsForNextRank(i + 1);
			totalStarsForRank += numStarsForNextRank;
		}

		return totalStarsForRank;
	}

	/// <summary>
	/// The cost grows over the first 20 ranks. Rank 1 gives t = 0 and 1 star, rank 3 gives 1 +
	/// floor(0.271 × 4) = 2, and rank 21 gives 5; after that the clamp holds it at 5.
	/// </summary>
	public static int NumStarsForNextRank(int currentRank)
	{
		float t = (currentRank - 1) / 20f;

		var result = CubicEaseOut(t, 0f, 1f, 1f);

		int numStars = 1 + Mathf.FloorToInt(result * 4f);
		numStars = Mathf.Clamp(numStars, minRanksPerUnlock, maxStarsPerRank);
		return numStars;
	}

	public static int NumRanksForRobotUnlock(int currentUnlockIndex, int numberOfRobotsToUnlock)
	{
		// Index 0 gives a negative t. For example, with 10 robots t = -0.1, the curve gives
		// -0.331, 1 + floor(-0.993) = 0, and the clamp raises that to 1.
		float t = (currentUnlockIndex - 1) / (numberOfRobotsToUnlock * 1f);

		var result = CubicEaseOut(t, 0f, 1f, 1f);

		int numRanks = 1 + Mathf.FloorToInt(result * 3);

		numRanks = Mathf.Clamp(numRanks, minRanksPerUnlock, maxRanksPerUnlock);

		return numRanks;
	}

	#endregion Static Utils
}
