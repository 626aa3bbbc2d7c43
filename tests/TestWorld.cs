using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The game keeps its state in statics and singletons, so its tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// What the tests share: a fresh stand-in engine with its own persistent data folder, frames, the
/// save and the databases as the program loads them, and Main as it stands once the program is past
/// its start (the Steam licence check included, which the tests never pass: they begin behind it).
/// </summary>
public static class TestWorld
{
	public static string PersistentPath { get; private set; }

	public static string StreamingAssetsPath
	{
		get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "StreamingAssets"); }
	}

	/// <summary>
	/// A new engine with an empty persistent data folder. The folder is the same for the whole run,
	/// since the save keeps the path it was first given, as it does in the program.
	/// </summary>
	public static void Start(int seed = 1)
	{
		EngineLoop.Reset();
		ClearProcessState();
		if (PersistentPath == null)
			PersistentPath = Path.Combine(Path.GetTempPath(), "GameTests", Guid.NewGuid().ToString("N"));
		EngineLoop.SetDataPaths(PersistentPath, StreamingAssetsPath);
		// What the last test left queued in the save reaches the disk before the folder is emptied.
		for (int i = 0; i < 100; i++)
			GameSaveManager.Loop();
		if (Directory.Exists(PersistentPath))
			Directory.Delete(PersistentPath, true);
		Directory.CreateDirectory(PersistentPath);
		UnityEngine.Random.InitState(seed);
	}

	/// <summary>
	/// What the game keeps for the life of the process, as a new process has it: the battle's and the map's message
	/// buses without the handlers of an earlier test's scene objects, no shared loading deck yet, and the narratives
	/// not yet read (their rewards are rolled as they are read), so that each test draws the same random numbers
	/// alone and after any other.
	/// </summary>
	static void ClearProcessState()
	{
		foreach (Type bus in new[] { typeof(RBMessageBus), typeof(RMapMessageBus) })
			foreach (EventInfo e in bus.GetEvents(BindingFlags.Public | BindingFlags.Static))
				bus.GetField(e.Name, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		typeof(RBActionDeck).GetField("_randomActionDeck", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		typeof(NarrativeDatabase).GetField("narrativeDataDictionary", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
	}

	public static void RunFrames(int frames)
	{
		for (int i = 0; i < frames; i++)
			EngineLoop.Step();
	}

	/// <summary>Runs frames until the condition holds; fails the test if it never does.</summary>
	public static void RunUntil(Func<bool> condition, int maxFrames = 2000)
	{
		for (int i = 0; i < maxFrames && !condition(); i++)
			EngineLoop.Step();
		Assert.True(condition(), "the condition was not met within " + maxFrames + " frames");
	}

	/// <summary>Loads the save as Main.Init does, driving GameSaveManager's loop as Main.Update does.</summary>
	public static LoadResult LoadSave()
	{
		LoadResult? result = null;
		Action<LoadResult> handler = r => result = r;
		GameSaveManager.OnLoaded += handler;
		GameSaveManager.LoadData();
		for (int i = 0; i < 100 && result == null; i++)
			GameSaveManager.Loop();
		GameSaveManager.OnLoaded -= handler;
		Assert.NotNull(result);
		return result.Value;
	}

	/// <summary>Builds the databases as Main.HandleOnGameSaveLoaded does, through the engine's frames.</summary>
	public static void LoadDatabases(bool forceLoadFromStreamingAssets = false)
	{
		bool done = false;
		DatabaseCreator creator = new DatabaseCreator();
		creator.CreateDatabases(forceLoadFromStreamingAssets);
		creator.OnCreationComplete += () => done = true;
		RunUntil(() => done);
	}

	/// <summary>
	/// The save and the databases loaded, and Main in the scene as the program has it after its
	/// start, with its Game built by Game.Init.
	/// </summary>
	public static Main StartBehindLicenceCheck(int seed = 1)
	{
		Start(seed);
		Main main = CreateMain();
		RegisterTauntAudios();
		LoadSave();
		LoadDatabases();
		main.game = new Game();
		main.game.Init();
		return main;
	}

	/// <summary>The taunts' sound clips under Resources, as the player holds them (blank: nothing is heard).</summary>
	static void RegisterTauntAudios()
	{
		string[][] rows = File.ReadAllLines(Path.Combine(StreamingAssetsPath, "SpeechData.txt")).Select(l => l.Split('\t')).ToArray();
		int column = Array.IndexOf(rows[0], "AudioFile");
		foreach (string[] row in rows.Skip(1).Where(r => r.Length > column))
			EngineLoop.RegisterResource("TauntAudios/" + row[column], AudioClip.Create(row[column], 44100, 1, 44100, false));
	}

	/// <summary>
	/// Main as a scene object that is already the singleton instance, so its Init (the start, which
	/// ends at the licence check) does not run again; its debug settings cleared as Init clears them.
	/// </summary>
	public static Main CreateMain()
	{
		GameObject go = new GameObject("Main");
		go.SetActive(false);
		Main main = go.AddComponent<Main>();
		typeof(MonoSingleton<Main>).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, main);
		typeof(MonoSingleton<Main>).GetField("hasBeenInit", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(main, true);
		go.SetActive(true);
		// What Main.Init does to Main itself on a release build (GameConfig.isRelease).
		typeof(Main).GetMethod("SetPublicVersion", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(main, null);
		return main;
	}

	/// <summary>
	/// The character manager as its prefab holds it: one CharacterProperties asset for each robot of
	/// CharacterId.cs that a player or the AI uses, with the variants the base robots have.
	/// </summary>
	public static CharacterManager CreateCharacterManager()
	{
		GameObject go = new GameObject("CharacterManager");
		go.SetActive(false);
		CharacterManager manager = go.AddComponent<CharacterManager>();
		manager.characters = new List<CharacterProperties>();
		foreach (string id in CharacterId.mode1PCharacterIdList.Concat(new[] { CharacterId.Sentry, CharacterId.Kernel, CharacterId.EliteSentry }))
		{
			CharacterProperties c = ScriptableObject.CreateInstance<CharacterProperties>();
			c.robotId = id;
			c.baseRobotId = string.Empty;
			c.numberOfVariants = CharacterId.mode1PCharacterIdList.Contains(id) ? 4 : id == CharacterId.EliteSentry ? 3 : 0;
			c.canBeAttackedByGuards = true;
			manager.characters.Add(c);
		}
		go.SetActive(true);
		return manager;
	}

	/// <summary>
	/// The shared asset database as DatabaseLoader instantiates it: the hex properties (walls, water
	/// and the edge fence cost 10, which no robot walks) and the battle prefabs the rules reach.
	/// </summary>
	public static RAssetDatabase CreateAssetDatabase()
	{
		GameObject go = new GameObject("RAssetDatabase");
		go.SetActive(false);
		RAssetDatabase database = go.AddComponent<RAssetDatabase>();
		database.battleObjectDatabase = go.AddComponent<BattleObjectDatabase>();
		database.battleObjectDatabase.energyCardFX = EngineLoop.CreatePrefab("energyCardFX");
		database.battleObjectDatabase.cashCardFX = EngineLoop.CreatePrefab("cashCardFX");
		database.battleObjectDatabase.boostKillerFX = EngineLoop.CreatePrefab("boostKillerFX");
		database.battlePanelDatabase = go.AddComponent<BattlePanelDatabase>();
		database.battlePanelDatabase.turnOverlayMenuUIView = EngineLoop.CreatePrefab("TurnOverlay").AddComponent<TurnOverlayMenuUIView>();
		HexPropertiesDatabase hexes = database.hexPropertiesDatabase = go.AddComponent<HexPropertiesDatabase>();
		hexes.grassHexProperties = Hex(LocationType.Grass, 1);
		hexes.grassAltHexProperties = Hex(LocationType.GrassAlt, 1);
		hexes.forestHexProperties = Hex(LocationType.Forest, 2);
		hexes.mountainHexProperties = Hex(LocationType.Mountain, 3);
		hexes.waterHexProperties = Hex(LocationType.Water, 10);
		hexes.shopHexProperties = Hex(LocationType.Shop, 1);
		hexes.wallHexProperties = Hex(LocationType.Wall, 10);
		hexes.bridgeHexProperties = Hex(LocationType.Bridge, 1);
		hexes.edgeFenceHexProperties = Hex(LocationType.Fence, 10);
		hexes.hexPropertiesList = new List<HexProperties> { hexes.grassHexProperties, hexes.grassAltHexProperties, hexes.forestHexProperties, hexes.mountainHexProperties };
		go.SetActive(true);
		return database;
	}

	static HexProperties Hex(LocationType type, int energy)
	{
		HexProperties hex = ScriptableObject.CreateInstance<HexProperties>();
		hex.type = type;
		hex.energy = energy;
		return hex;
	}

	public static GameObject Child(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.SetParent(parent.transform);
		return child;
	}

	/// <summary>A view prefab: its component (a menu on its canvas, which UIMenu.Start reads), filled to the given depth.</summary>
	public static T Prefab<T>(int depth) where T : Component
	{
		GameObject prefab = EngineLoop.CreatePrefab(typeof(T).Name);
		if (typeof(UIMenu).IsAssignableFrom(typeof(T)))
		{
			prefab.AddComponent<RectTransform>();
			prefab.AddComponent<Canvas>();
		}
		T view = prefab.AddComponent<T>();
		FillView(view, depth);
		return view;
	}

	/// <summary>
	/// What a view prefab holds: each unset public object field gets a child object, or a child
	/// with a component of the field's type (itself filled, to the given depth).
	/// </summary>
	public static void FillView(Component view, int depth)
	{
		foreach (FieldInfo field in view.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if ((field.GetValue(view) as UnityEngine.Object) != null || field.FieldType.IsAbstract)
				continue;
			if (field.FieldType == typeof(GameObject))
				field.SetValue(view, Child(view.gameObject, field.Name));
			else if (field.FieldType == typeof(GameObject[]))
				field.SetValue(view, Enumerable.Range(0, 5).Select(i => Child(view.gameObject, field.Name + i)).ToArray());
			else if (field.FieldType == typeof(Transform))
				field.SetValue(view, Child(view.gameObject, field.Name).transform);
			else if (typeof(Component).IsAssignableFrom(field.FieldType) && depth > 0)
			{
				GameObject child = Child(view.gameObject, field.Name);
				if (typeof(CustomUI.UIButton).IsAssignableFrom(field.FieldType))
					AddButtonParts(child);
				if (field.FieldType == typeof(AnimationHandler2))
					child.AddComponent<Animator>();
				Component added = child.AddComponent(field.FieldType);
				field.SetValue(view, added);
				FillView(added, depth - 1);
			}
		}
	}

	/// <summary>What a UI button's object holds beside its UIButton: its image, button, label and text button.</summary>
	public static void AddButtonParts(GameObject button)
	{
		button.AddComponent<UnityEngine.UI.Image>();
		button.AddComponent<UnityEngine.UI.Button>();
		button.AddComponent<TMPro.TextMeshProUGUI>();
		button.AddComponent<UiTextButton>();
	}
}
