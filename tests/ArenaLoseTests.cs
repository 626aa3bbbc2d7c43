using System.Collections.Generic;
using System.Linq;
using Xunit;

/// <summary>
/// Job 10's lose side that needs no view: the killer that RMCheckLoseUnlockState stores for the player's
/// robot (RobotDataManager.StoreRobotLastKilledBy) becomes its arch enemy in the next arena that
/// Game.CreateNewGridAndUser builds, and every AI robot still hunts another robot.
/// </summary>
public class ArenaLoseTests
{
	[Fact]
	public void KillerStoredOnLossIsTheArchEnemyNextTimeAndNoRobotHuntsItself()
	{
		// The killer is kept as the winner's character id (BattleResultUIView), a variant's for AI robots.
		string bobo = CharacterId.Bobo + "_ver2";
		int withKiller = 0;
		for (int seed = 1; seed <= 12; seed++)
		{
			Main main = MapWorld.Start(2, seed);
			Assert.NotNull(MapWorld.Character(bobo));
			RobotDataManager.StoreRobotLastKilledBy(CharacterId.Franklin, bobo);
			Assert.Equal(bobo, RobotDataManager.RetrieveRobotData(CharacterId.Franklin).tournamentLastKilledBy);

			main.game.CreateNewGridAndUser(MapWorld.Character(CharacterId.Franklin), MapProperties.RetrieveMapPropertiesFromTournament(main.currentTournament, 0));
			List<RRobot> robots = main.game.userList.Select(u => u.Robot).ToList();
			RRobot player = robots[0];
			Assert.Equal(bobo, player.tournamentLastKilledBy);
			RRobot killer = robots.FirstOrDefault(r => r.Character.robotId == bobo);
			if (killer != null)
			{
				withKiller++;
				Assert.Equal(killer.arenaRobotId, player.archEnemyId);
			}
			foreach (RRobot ai in robots.Skip(1))
			{
				Assert.False(string.IsNullOrEmpty(ai.archEnemyId));
				Assert.NotEqual(ai.arenaRobotId, ai.archEnemyId);
			}
		}
		Assert.True(withKiller > 0);
	}
}
