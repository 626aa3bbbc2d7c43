/*
 * Tests GameSaveManager's save file: defaults on first load, values kept across a reload, a
 * corrupted file replaced by defaults, and the title menu's delete. Store calls queue their
 * writes, and Pump flushes them by calling GameSaveManager.Loop as a frame would. OnDisk reads the
 * file back by decoding one BinaryReader string, decrypting it and parsing it into key/value
 * pairs. SaveFilePath finds the file through GameSaveManager's private save API. Every test starts
 * a new engine and loads the save before it stores values.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using CustomUI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class SaveTests
{
	[Fact]
	public void LoadWithNoFileCreatesTheDefaults()
	{
		StartWithoutSave();

		// Without a file the load reports FileNotFound but still fills memory with defaultList;
		// once pumped, the defaults are on disk, so the second load succeeds.
		Assert.Equal(LoadResult.FileNotFound, TestWorld.LoadSave());
		foreach (KeyValuePair<string, string> pair in GameSaveDataId.defaultList)
			Assert.Equal(pair.Value, GameSaveManager.RetrieveStringValue(pair.Key));
		Pump();
		AssertDefaultsOnDisk();
		Assert.Equal(LoadResult.Success, TestWorld.LoadSave());
	}

	[Fact]
	public void StoredValuesComeBackWhenTheSaveIsLoadedAgain()
	{
		StartWithoutSave();
		TestWorld.LoadSave();

		GameSaveManager.StoreIntValue(GameSaveDataId.currentTournamentIndex, 4);
		GameSaveManager.StoreBoolValue(GameSaveDataId.is2PModeUnlocked, true);
		GameSaveManager.StoreStringValue(GameSaveDataId.seasonId, "season 3");
		GameSaveManager.StoreListValue(GameSaveDataId.ownedRobotIdList, new List<string> { CharacterId.Franklin, CharacterId.Kittyy });
		// IncrementIntValue adds to the stored value, so 2 then 3 read back as 5 after the reload.
		GameSaveManager.IncrementIntValue("AchievementProgress_Test", 2);
		GameSaveManager.IncrementIntValue("AchievementProgress_Test", 3);
		Pump();

		Assert.Equal(LoadResult.Success, TestWorld.LoadSave());
		Assert.Equal(4, GameSaveManager.RetrieveIntValue(GameSaveDataId.currentTournamentIndex));
		Assert.True(GameSaveManager.RetrieveBoolValue(GameSaveDataId.is2PModeUnlocked));
		Assert.Equal("season 3", GameSaveManager.RetrieveStringValue(GameSaveDataId.seasonId));
		Assert.Equal(new List<string> { CharacterId.Franklin, CharacterId.Kittyy }, GameSaveManager.RetrieveListValue(GameSaveDataId.ownedRobotIdList));
		Assert.Equal(5, GameSaveManager.RetrieveIntValue("AchievementProgress_Test"));
	}

	[Fact]
	public void ACorruptedSaveIsReportedAndReplacedByTheDefaults()
	{
		StartWithoutSave();
		TestWorld.LoadSave();
		GameSaveManager.StoreIntValue(GameSaveDataId.stars, 9);
		// The 9 stars are flushed so the file holds a value that differs from the defaults before
		// it is overwritten.
		Pump();
		// The flag is cleared first, so the final assertion shows that this load set it.
		GameSaveManager.LastLoadWasSaveCorrupt = false;
		File.WriteAllText(SaveFilePath, "not a save");

		Assert.Equal(LoadResult.SaveCorrupted, TestWorld.LoadSave());
		// The stored 9 is gone and the default 0 is read instead.
		Assert.Equal(0, GameSaveManager.RetrieveIntValue(GameSaveDataId.stars));
		Pump();
		AssertDefaultsOnDisk();
		// RTCheckGameSaveCorruptionState warns the player only when this flag is set.
		Assert.True(GameSaveManager.LastLoadWasSaveCorrupt, "the corrupt file load does not set LastLoadWasSaveCorrupt, so the title never warns");
	}

	[Fact]
	public void DeleteSaveDataFromTheTitleMenuRestoresTheDefaultsAndResetsTheRank()
	{
		TestWorld.StartBehindLicenceCheck();
		GameSaveManager.StoreIntValue(GameSaveDataId.currentTournamentIndex, 6);
		GameSaveManager.StoreIntValue(GameSaveDataId.stars, 12);
		GameSaveManager.StoreIntValue(GameSaveDataId.totalStars, 30);
		GameSaveManager.StoreIntValue(GameSaveDataId.winsInARow, 3);
		GameSaveManager.StoreStringValue("MapGameStateData", "c2F2ZWQ=");
		// A legacy RobotData folder under persistentDataPath is made so the test can show the
		// delete removes it.
		string legacyRobotData = Path.Combine(Application.persistentDataPath, "RobotData");
		Directory.CreateDirectory(legacyRobotData);
		RTTitleMenuState title = TitleMenuState();

		// The yes button of the delete-data popup; the platform the menu asks about runs the licence check.
		typeof(RTTitleMenuState).GetMethod("HandleOnDeleteSaveDataYesButtonClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(title, null);
		Pump();

		Assert.False(Directory.Exists(legacyRobotData));
		Dictionary<string, string> onDisk = OnDisk();
		Assert.Equal("0", onDisk[GameSaveDataId.currentTournamentIndex]);
		Assert.Equal("", onDisk["MapGameStateData"]);
		Assert.Equal("", onDisk["BattleGameStateData"]);
		foreach (string rankValue in new[] { GameSaveDataId.stars, GameSaveDataId.totalStars, GameSaveDataId.winsInARow, GameSaveDataId.winsInTotal })
			Assert.Equal("0", onDisk[rankValue]);
		// After the delete, RankManager reports rank 1 from the zeroed star values.
		Assert.Equal(1, PersistentMonoSingleton<RankManager>.Instance.Rank);
		Assert.True(title.context.scene.view.titleMenuSceneView.gameObject.activeSelf);
	}

	/// <summary>The file FileSystemSave writes: fixed when GameSaveManager is first used in the process.</summary>
	internal static string SaveFilePath {
		get {
			// Two reflection steps: the private static saveDataApi field of GameSaveManager, then
			// that object's private saveDataPath field.
			object api = typeof(GameSaveManager).GetField("saveDataApi", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
			return (string)api.GetType().GetField("saveDataPath", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(api);
		}
	}

	/// <summary>Runs the save queue as Main.Update does each frame.</summary>
	internal static void Pump()
	{
		// Loop is called a fixed 100 times rather than until the queue is empty, so any queued
		// write must finish within that many calls.
		for (int i = 0; i < 100; i++)
			GameSaveManager.Loop();
	}

	/// <summary>A new engine, and no save file on disk.</summary>
	internal static void StartWithoutSave()
	{
		TestWorld.Start();
		// Flushing before the delete finishes any write queued during the start, so no pending
		// write can bring the file back afterwards.
		Pump();
		File.Delete(SaveFilePath);
	}

	/// <summary>The save file read back as GameSaveManager encodes it.</summary>
	internal static Dictionary<string, string> OnDisk()
	{
		using (BinaryReader reader = new BinaryReader(File.OpenRead(SaveFilePath)))
			return GameSaveManager.parseJSonToGameSave(StringCipher.Decrypt(reader.ReadString()));
	}

	static void AssertDefaultsOnDisk()
	{
		Dictionary<string, string> onDisk = OnDisk();
		// Equal counts mean the file holds no key beyond defaultList, as well as each default
		// value.
		Assert.Equal(GameSaveDataId.defaultList.Count, onDisk.Count);
		foreach (KeyValuePair<string, string> pair in GameSaveDataId.defaultList)
			Assert.Equal(pair.Value, onDisk[pair.Key]);
	}

	/// <summary>The title menu state with the title scene's view, as the TitleMenu scene holds it.</summary>
	static RTTitleMenuState TitleMenuState()
	{
		new GameObject("EventSystem").AddComponent<EventSystem>();
		GameObject viewObject = new GameObject("TitleMenuSceneView");
		viewObject.AddComponent<CanvasGroup>();
		viewObject.AddComponent<CanvasGroupFader>();
		TitleMenuSceneView view = viewObject.AddComponent<TitleMenuSceneView>();
		// Every public field of TitleMenuSceneView whose type is a Component gets its own child
		// object holding that component, standing in for the prefab's wiring.
		foreach (FieldInfo field in typeof(TitleMenuSceneView).GetFields()) {
			if (!typeof(Component).IsAssignableFrom(field.FieldType))
				continue;
			GameObject child = new GameObject(field.Name);
			child.transform.SetParent(viewObject.transform);
			// A UIButton field needs a Button on the same object, so that Button is added before
			// the field's component.
			if (typeof(UIButton).IsAssignableFrom(field.FieldType))
				child.AddComponent<Button>();
			field.SetValue(view, child.AddComponent(field.FieldType));
		}
		RTScene scene = new GameObject("RTScene").AddComponent<RTScene>();
		scene.view = scene.gameObject.AddComponent<RTView>();
		scene.view.titleMenuSceneView = view;
		RTModel model = new RTModel();
		// RTTitleMenuState reaches the view through context.scene.view, so the model's scene is
		// set by reflection to the scene built here.
		typeof(RTModel).GetProperty("scene").SetValue(model, scene);
		return new RTTitleMenuState { context = model };
	}
}
