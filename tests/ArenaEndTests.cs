using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Xunit;

/// <summary>
/// The parts of RMArenaWinState and RMCheckWinUnlockState that need no view (their pop-ups are view
/// prefabs that are not written): the tournament's stars, the robot data kept for the next tournament,
/// and the unlock rules.
/// </summary>
public class ArenaEndTests
{
	[Fact]
	public void TournamentWinGivesStarsAndKeepsTheRobotForTheNextTournament()
	{
		Main main = MapWorld.Start(1);
		main.game.CreateNewGridAndUser(MapWorld.Character(CharacterId.Franklin), MapProperties.RetrieveMapPropertiesFromTournament(main.currentTournament, 0));
		RMScene scene = MapWorld.CreateMapScene(main.game);
		TournamentData data = main.currentTournament.tournamentData;
		RRobot player = scene.model.nonAIRobotList[0].model.user.Robot;

		// Stars are the lower of the cash and overkill stars of the surviving players (tournament 1: 2750
		// cash and 10 overkill for three stars, half for two).
		player.Money = 2750;
		player.inflictedOverkill = 10;
		Assert.Equal(3, data.RetrieveStars(scene.model.AliveNonAIRobotsCash(), scene.model.AliveNonAIRobotsOverkill()));
		player.Money = 1375;
		Assert.Equal(2, data.RetrieveStars(scene.model.AliveNonAIRobotsCash(), scene.model.AliveNonAIRobotsOverkill()));
		player.inflictedOverkill = 4;
		Assert.Equal(1, data.RetrieveStars(scene.model.AliveNonAIRobotsCash(), scene.model.AliveNonAIRobotsOverkill()));
		Assert.Equal(3, TournamentDatabase.RetrieveTournamentDataByIndex(0).RetrieveStars(0, 0));

		// What the player bought is saved with the robot, and the next tournament starts with it.
		player.maxHealth = 16;
		player.UpdateMaxEquippedAugments(3);
		player.augmentManager.OwnAndEquipAugment("heal_1");
		List<string> owned = player.augmentManager.ownedAugmentList.Select(a => a.augmentData.id).ToList();
		List<string> equipped = player.augmentManager.equippedAugmentList.Select(a => a.augmentData.id).ToList();
		RobotDataManager.StoreRobotData(player.Character.robotId, RobotData.ParseRobotToRobotData(player));

		main.currentTournament = new RMTournamentModel(TournamentDatabase.RetrieveTournamentDataByIndex(2));
		main.game.CreateNewGridAndUser(MapWorld.Character(CharacterId.Franklin), MapProperties.RetrieveMapPropertiesFromTournament(main.currentTournament, 0));
		RRobot next = main.game.userList[0].Robot;
		Assert.Equal(16, next.Health);
		Assert.Equal(3, next.maxEquippedAugments);
		Assert.Equal(owned, next.augmentManager.ownedAugmentList.Select(a => a.augmentData.id));
		Assert.Equal(equipped, next.augmentManager.equippedAugmentList.Select(a => a.augmentData.id));
	}

	[Fact]
	public void WinUnlocksNewSpecialBoostsAndTheNextTournamentsHazards()
	{
		Main main = MapWorld.Start(2);
		RMCheckWinUnlockState state = new RMCheckWinUnlockState();
		BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance;

		// The boosts found in this tournament become the owned ones; those not owned before are shown,
		// last found first.
		GameSaveManager.StoreListValue(GameSaveDataId.ownedSpecialBoostIdList, new List<string> { "x2" });
		main.currentTournament.specialBoostIdList = new List<string> { "inverter", "x2", "rewire" };
		typeof(RMCheckWinUnlockState).GetMethod("CheckForUnlockedSpecialBoosts", flags).Invoke(state, null);
		Assert.Equal(new[] { "inverter", "x2", "rewire" }, GameSaveManager.RetrieveListValue(GameSaveDataId.ownedSpecialBoostIdList));
		Assert.Equal(new[] { "rewire", "inverter" }, (List<string>)typeof(RMCheckWinUnlockState).GetField("newlyUnlockedSpecialBoosts", flags).GetValue(state));

		// The next tournament's possible hazards (tournament 3's include the ring) count as new until unlocked.
		TournamentData next = TournamentDatabase.RetrieveTournamentDataByIndex(3);
		MethodInfo unlocked = typeof(RMCheckWinUnlockState).GetMethod("RetrieveUnlockedHazardIdList", flags);
		List<string> expected = HazardId.HazardList.Where(next.CanHaveHazard).ToList();
		Assert.Contains(HazardId.Ring, expected);
		Assert.Equal(expected, (List<string>)unlocked.Invoke(state, new object[] { next }));
		GameSaveManager.StoreBoolValue(GameSaveDataId.HasUnlockedHazard + HazardId.Ring, true);
		Assert.Equal(expected.Where(h => h != HazardId.Ring), (List<string>)unlocked.Invoke(state, new object[] { next }));
	}
}
