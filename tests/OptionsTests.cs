/*
 * Checks how the difficulty and mute options change the values GameSaveManager holds. Toggling
 * moves between Normal and Hard. Setting Deadly wipes progress, and that wipe is still there after
 * the save is written and loaded again. Mute flags set on AudioManager reach the save file once
 * the save queue is pumped, and a restarted Main reads them back.
 */
using System.Collections.Generic;
using Xunit;

public class OptionsTests
{
	[Fact]
	public void ToggleDifficultyCyclesNormalAndHardOnly()
	{
		Main main = TestWorld.StartBehindLicenceCheck();
		main.SetDifficultyLevel(Main.DifficultyLevel.Normal);
		// An owned robot is stored first, so the test can show that toggling between Normal and
		// Hard keeps it.
		GameSaveManager.StoreListValue(GameSaveDataId.ownedRobotIdList, new List<string> { CharacterId.Kittyy });

		// ToggleDifficultyLevel both returns the new level and makes it the current one, as the
		// next assertion checks.
		Assert.Equal(Main.DifficultyLevel.Hard, main.ToggleDifficultyLevel());
		Assert.Equal(Main.DifficultyLevel.Hard, main.GetDifficultyLevel());
		Assert.Equal(Main.DifficultyLevel.Normal, main.ToggleDifficultyLevel());
		// Only Deadly starts over.
		Assert.Equal(new List<string> { CharacterId.Kittyy }, GameSaveManager.RetrieveListValue(GameSaveDataId.ownedRobotIdList));
		main.SetDifficultyLevel(Main.DifficultyLevel.Deadly);
		// Toggling from Deadly goes to Normal, not Hard.
		Assert.Equal(Main.DifficultyLevel.Normal, main.ToggleDifficultyLevel());
		Assert.Equal(Main.DifficultyLevel.Normal, main.GetDifficultyLevel());
	}

	[Fact]
	public void DeadlyClearsOwnedRobotsTournamentIndexAndBestStarsAlsoOnDisk()
	{
		Main main = TestWorld.StartBehindLicenceCheck();
		List<TournamentData> tournaments = TournamentDatabase.RetrieveTournamentDataList();
		// Every value the start-over touches is seeded away from its reset value: two owned
		// robots, index 5 and 3 best stars per tournament, so each reset shows.
		GameSaveManager.StoreListValue(GameSaveDataId.ownedRobotIdList, new List<string> { CharacterId.Franklin, CharacterId.Kittyy });
		GameSaveManager.StoreListValue(GameSaveDataId.ownedMPRobotIdList, new List<string> { CharacterId.Kittyy });
		GameSaveManager.StoreIntValue(GameSaveDataId.currentTournamentIndex, 5);
		foreach (TournamentData tournament in tournaments)
			GameSaveManager.StoreIntValue(GameSaveDataId.tournamentBestStars + tournament.index, 3);

		main.SetDifficultyLevel(Main.DifficultyLevel.Deadly);
		AssertStartedOver(main, tournaments, "in memory");

		// As the next start reads it.
		SaveTests.Pump();
		TestWorld.LoadSave();
		AssertStartedOver(main, tournaments, "after the save is loaded again");
	}

	static void AssertStartedOver(Main main, List<TournamentData> tournaments, string when)
	{
		Assert.Equal(Main.DifficultyLevel.Deadly, main.GetDifficultyLevel());
		Assert.Empty(GameSaveManager.RetrieveListValue(GameSaveDataId.ownedRobotIdList));
		// Multiplayer robots are kept through a Deadly start-over; only the single-player list
		// empties.
		Assert.Equal(new List<string> { CharacterId.Kittyy }, GameSaveManager.RetrieveListValue(GameSaveDataId.ownedMPRobotIdList));
		// The tournament index goes back to 1, not 0.
		Assert.Equal(1, GameSaveManager.RetrieveIntValue(GameSaveDataId.currentTournamentIndex));
		foreach (TournamentData tournament in tournaments)
			Assert.True(0 == GameSaveManager.RetrieveIntValue(GameSaveDataId.tournamentBestStars + tournament.index), "best stars of tournament " + tournament.index + " kept " + when);
	}

	[Fact]
	public void MuteFlagsAreStoredByMainsHandlersAndAppliedAtTheNextStart()
	{
		SaveTests.StartWithoutSave();
		TestWorld.LoadSave();
		DatabaseTests.StartMain();

		// As the options menu's music toggle sets it.
		MonoSingleton<AudioManager>.Instance.muteMusic = true;
		SaveTests.Pump();
		Assert.Equal("True", SaveTests.OnDisk()[GameSaveDataId.muteMusic]);
		Assert.Equal("False", SaveTests.OnDisk()[GameSaveDataId.muteSFX]);

		DatabaseTests.Restart();
		DatabaseTests.StartMain();
		Assert.True(MonoSingleton<AudioManager>.Instance.muteMusic);
		Assert.False(MonoSingleton<AudioManager>.Instance.muteSFX);
		// Both flags are flipped the other way, so each one is shown to be stored apart from the
		// other.
		MonoSingleton<AudioManager>.Instance.muteSFX = true;
		MonoSingleton<AudioManager>.Instance.muteMusic = false;
		SaveTests.Pump();
		Assert.Equal("True", SaveTests.OnDisk()[GameSaveDataId.muteSFX]);
		Assert.Equal("False", SaveTests.OnDisk()[GameSaveDataId.muteMusic]);
	}
}
