using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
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

	// The text database belongs to its scene object, so each start parses TextData again and shows
	// which copy was read; the other databases are static and stay as first loaded.
	[Fact]
	public void ASecondStartReadsTheEncryptedCopiesAndANewVersionReloadsStreamingAssets()
	{
		SaveTests.StartWithoutSave();
		TestWorld.LoadSave();
		string shipped = File.ReadAllText(Path.Combine(TestWorld.StreamingAssetsPath, "TextData.txt"));
		string cached = Path.Combine(TestWorld.PersistentPath, "TextData.txt");

		// First start: the defaults' version differs from this one, so StreamingAssets is read and cached encrypted.
		StartMain();
		Assert.Equal(GameConfig.versionNumber, GameSaveManager.RetrieveStringValue(GameSaveDataId.VersionNumber));
		Assert.DoesNotContain("rb_ok", File.ReadAllText(cached));
		Assert.Equal(shipped, StringCipher.Decrypt(File.ReadAllText(cached)));

		File.WriteAllText(cached, StringCipher.Encrypt(shipped.Replace("rb_ok\tOK", "rb_ok\tCACHED")));
		Restart();
		StartMain();
		Assert.Equal("CACHED", Text("rb_ok"));

		GameSaveManager.StoreStringValue(GameSaveDataId.VersionNumber, "1.12.00");
		Restart();
		StartMain();
		Assert.Equal("OK", Text("rb_ok"));
		Assert.Equal(shipped, StringCipher.Decrypt(File.ReadAllText(cached)));
		Assert.Equal(GameConfig.versionNumber, GameSaveManager.RetrieveStringValue(GameSaveDataId.VersionNumber));
	}

	[Fact]
	public void AMalformedRowStopsThatFilesLoadAndTheFilesAfterIt()
	{
		TestWorld.Start();
		TestWorld.CreateMain();
		string streaming = Path.Combine(TestWorld.PersistentPath, "MalformedStreamingAssets");
		Directory.CreateDirectory(streaming);
		File.WriteAllText(Path.Combine(streaming, "TextData.txt"),
			"String_ID\ten-gb\tfr-fr\tes-es\tde-de\nrb_ok\tOK\t\t\t\nrb_broken\nrb_after\tAFTER\t\t\t\n");
		EngineLoop.SetDataPaths(TestWorld.PersistentPath, streaming);

		bool complete = false;
		DatabaseCreator creator = new DatabaseCreator();
		string log = CaptureLog(() => {
			creator.CreateDatabases();
			creator.OnCreationComplete += () => complete = true;
			TestWorld.RunFrames(60);
		});

		Assert.Contains("IndexOutOfRangeException", log);
		Assert.Equal("OK", Text("rb_ok"));
		Assert.Equal("TEXT NOT FOUND [rb_after]", Text("rb_after"));
		Assert.DoesNotContain("NarrativeTextData", log);
		Assert.False(complete);
	}

	// A player whose locale writes decimals with a comma (German here): the files' dotted decimals read the same.
	[Fact]
	public void ALocaleWithADecimalCommaReadsTheFilesDottedDecimals()
	{
		CultureInfo culture = Thread.CurrentThread.CurrentCulture;
		try {
			Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
			ForgetDatabases();
			TestWorld.StartBehindLicenceCheck();

			TournamentData tournament = TournamentDatabase.RetrieveTournamentDataByIndex(1);
			Assert.Equal(0.45f, tournament.maxAIPercentage);
			Assert.Equal(1.5f, tournament.userSpecialBoostRatio);
			Assert.Equal(0.3f, QuickBattleDatabase.RetrieveQuickBattleDataByIndex(0).aiPercentage);
		} finally {
			Thread.CurrentThread.CurrentCulture = culture;
			ForgetDatabases();
		}
	}

	/// <summary>The tournament and quick battle tables as a new process has them: not yet read.</summary>
	static void ForgetDatabases()
	{
		typeof(TournamentDatabase).GetField("tournamentDataDictionary", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		typeof(QuickBattleDatabase).GetField("quickBattleDataDictionary", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
	}

	internal static string Text(string key)
	{
		return MonoSingleton<LocalizedTextDatabase>.Instance.Get(key);
	}

	/// <summary>A new engine over the same persistent data folder: the program started again.</summary>
	internal static void Restart()
	{
		EngineLoop.Reset();
		EngineLoop.SetDataPaths(TestWorld.PersistentPath, TestWorld.StreamingAssetsPath);
	}

	/// <summary>
	/// Main as its Init leaves it, short of the platform (whose licence check ends the frames): its
	/// engine and the shared asset database with the NetworkManager prefab, as the host's prefabs
	/// give them, and HandleOnGameSaveLoaded waiting for the save load. Frames then run (Main.Update
	/// drives the save) until Main's init is complete.
	/// </summary>
	internal static Main StartMain()
	{
		Main main = TestWorld.CreateMain();
		main.engine = main.gameObject.AddComponent<UnityXEngine>();
		main.engine.selfActuating = false;
		main.engine.Init();
		RAssetDatabase assets = new GameObject("RAssetDatabase").AddComponent<RAssetDatabase>();
		assets.battleObjectDatabase = assets.gameObject.AddComponent<BattleObjectDatabase>();
		assets.battleObjectDatabase.networkManagerPrefab = EngineLoop.CreatePrefab("NetworkManager");
		assets.battleObjectDatabase.networkManagerPrefab.AddComponent<NetworkManager>();

		MethodInfo handler = typeof(Main).GetMethod("HandleOnGameSaveLoaded", BindingFlags.NonPublic | BindingFlags.Instance);
		GameSaveManager.OnLoaded += (Action<LoadResult>)Delegate.CreateDelegate(typeof(Action<LoadResult>), main, handler);
		GameSaveManager.LoadData();
		TestWorld.RunUntil(() => main.hasBeenInit);
		return main;
	}

	/// <summary>What the game logs (the stand-in's Debug writes to the console) while the action runs.</summary>
	internal static string CaptureLog(Action action)
	{
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try {
			action();
		} finally {
			Console.SetOut(console);
		}
		return log.ToString();
	}
}
