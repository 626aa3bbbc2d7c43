using System.Collections.Generic;
using Steamworks;
using UnityEngine;
using Xunit;

/// <summary>
/// The platform jobs behind the Steam licence check: PlatformManager's Init runs the check, which
/// refuses and asks to quit, so after one more frame nothing runs by frames; Steam's callbacks are
/// then pumped as SteamManager.Update does each frame.
/// </summary>
public class PlatformTests
{
	const uint DlcAppId = 900001;

	[Fact]
	public void CashEarnedInAnOfflineTournamentIsReportedForTheHumanRobotOnly()
	{
		Main main = TestWorld.StartBehindLicenceCheck();
		StartPlatform();
		RRobot human = MapRobot(false);
		RRobot ai = MapRobot(true);
		List<AchievementData> cashAchievements = Achievements.GainedCashAchievementList;
		int[] progress = cashAchievements.ConvertAll(Progress).ToArray();

		human.Money += 40;
		ai.Money += 25;
		Assert.Equal(40, Stat("Cash"));
		for (int i = 0; i < cashAchievements.Count; i++)
			Assert.Equal(progress[i] + 40, Progress(cashAchievements[i]));

		main.isOnline = true;
		human.Money += 10;
		Assert.Equal(40, Stat("Cash"));
		human.AddInflictedOverkill(3);
		ai.AddInflictedOverkill(5);
		Assert.Equal(3, Stat("Overkill"));
	}

	[Fact]
	public void AnOnlineWinUnlocksTheRankAchievementAndItsScoreIsReadBackFromTheLeaderboard()
	{
		TestWorld.StartBehindLicenceCheck();
		PlatformManager platform = StartPlatform();
		RankManager rank = PersistentMonoSingleton<RankManager>.Instance;
		GameSaveManager.StoreIntValue(GameSaveDataId.stars, RankManager.RankToNumStars(10) - 1);
		GameSaveManager.StoreIntValue(GameSaveDataId.totalStars, 50);
		GameSaveManager.StoreIntValue(GameSaveDataId.winsInARow, 0);

		rank.AddWin();
		PumpSteam();
		Assert.Equal(10, rank.Rank);
		Assert.True(Achieved(Achievements.NotBadBot));
		Assert.False(Achieved(Achievements.BudgetBot));
		Assert.Equal(10, Stat("Rank"));

		int myIndex = -1;
		List<LeaderboardItemData> board = null;
		platform.OnLeaderboardScoresDownloaded += (index, list) => { myIndex = index; board = list; };
		platform.RetrieveLeaderboardScoreList(Leaderboards.Stars);
		PumpSteam();
		Assert.NotNull(board);
		Assert.True(board[myIndex].isMine);
		Assert.Equal(51, board[myIndex].score);
	}

	[Fact]
	public void CheckDLCUnlocksAnInstalledPacksRobotsAndRelocksThemWhenItIsNot()
	{
		Main main = TestWorld.StartBehindLicenceCheck();
		// Steam's DLC list is read when the platform starts.
		SteamApps.StandInMarkDlcInstalled(new AppId_t(DlcAppId), true, "Robot Pack 1");
		StartPlatform();
		DLCData pack = PersistentMonoSingleton<DLCDatabase>.Instance.dlc[DLCDatabase.InsaneRobots_RobotPack_1];
		GameSaveManager.StoreListValue(GameSaveDataId.ownedMPRobotIdList, new List<string> { CharacterId.Kittyy });

		// As shipped the pack's platform id is a placeholder, which names no Steam app id.
		main.CheckDLC();
		Assert.Equal(new List<string> { CharacterId.Kittyy }, OwnedMPRobots());

		// With a store app id in its place, as the release build holds.
		pack.platformID = DlcAppId.ToString();
		main.CheckDLC();
		Assert.All(pack.contentIDs, robot => Assert.Contains(robot, OwnedMPRobots()));

		SteamApps.StandInMarkDlcInstalled(new AppId_t(DlcAppId), false);
		main.CheckDLC();
		Assert.Equal(new List<string> { CharacterId.Kittyy }, OwnedMPRobots());
	}

	[Fact]
	public void OnlinePlayReportsThatPhotonCannotBeReached()
	{
		TestWorld.Start();
		// The object Main makes from its NetworkManager prefab once the save is loaded.
		NetworkManager network = new GameObject("NetworkManager").AddComponent<NetworkManager>();

		string log = DatabaseTests.CaptureLog(() => {
			// As the title menu does when it opens; the platform it asks first runs the licence check.
			network.Connect();
			network.Connect();
			Assert.Equal(CustomAuthenticationType.Steam, PhotonNetwork.AuthValues.AuthType);
			TestWorld.RunFrames(2);
		});

		Assert.DoesNotContain("ConnectUsingSettings() failed", log);
		Assert.Contains("ON FAILED TO CONNECT TO PHOTON: " + DisconnectCause.ExceptionOnConnect, log);
		Assert.False(network.IsConnected);
	}

	/// <summary>The platform as the program starts it; Steam's stats are kept for the process, so they start cleared.</summary>
	static PlatformManager StartPlatform()
	{
		PlatformManager platform = PersistentMonoSingleton<PlatformManager>.Instance;
		platform.ResetAllAchievements();
		return platform;
	}

	static int Progress(AchievementData achievement)
	{
		return GameSaveManager.RetrieveIntValue(GameSaveDataId.AchievementProgress + "_" + achievement.Id);
	}

	static RRobot MapRobot(bool isAI)
	{
		CharacterProperties character = ScriptableObject.CreateInstance<CharacterProperties>();
		character.robotId = CharacterId.Franklin;
		character.baseRobotId = "";
		return RUser.CreateUser("user", CharacterId.Franklin, character, 10, AxCoord.zero, 0, 0, isAI).Robot;
	}

	static void PumpSteam()
	{
		for (int i = 0; i < 10; i++)
			SteamAPI.RunCallbacks();
	}

	static int Stat(string id)
	{
		int value;
		SteamUserStats.GetStat(id, out value);
		return value;
	}

	static bool Achieved(AchievementData achievement)
	{
		bool achieved;
		SteamUserStats.GetAchievement(achievement.Id, out achieved);
		return achieved;
	}

	static List<string> OwnedMPRobots()
	{
		return GameSaveManager.RetrieveListValue(GameSaveDataId.ownedMPRobotIdList);
	}
}
