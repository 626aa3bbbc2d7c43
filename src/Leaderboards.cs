/*
 * Exposes the game's leaderboard definitions as shared static LeaderboardData instances.
 */
using UnityEngine;

public class Leaderboards
{
    // Score leaderboard.
	public static LeaderboardData Stars = new LeaderboardData("RankStars", "ANDROID_LEADERBOARD_ID", 0, "RankStars");
}
