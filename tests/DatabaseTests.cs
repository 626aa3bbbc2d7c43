using System.IO;
using UnityEngine;
using Xunit;

public class DatabaseTests
{
	[Fact]
	public void StartBuildsTheDatabasesAndTheGameStates()
	{
		Main main = TestWorld.StartBehindLicenceCheck();

		Assert.Equal(1, main.currentTournament.tournamentData.index);
		Assert.True(TournamentDatabase.RetrieveTournamentDataByIndex(0).IsTutorial);
		foreach (string state in new[] { "RIdleState", "RPreSplashState", "RSplashState", "RTitleMenuState", "RLoadingState", "RBattleState", "RMapState", "RCutSceneState" })
			Assert.NotNull(main.game.StateMachine.GetState(state));
		Assert.Equal(AugmentId.Harmony, AugmentDatabase.RetrieveHeartAugment(CharacterId.Franklin));
		Assert.True(File.Exists(Path.Combine(TestWorld.PersistentPath, "TournamentData.txt")));
	}
}
