using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The host's part of the Unity player: it makes what the first scene and the Main prefab hold,
/// then runs frames through the stand-in engine until the game quits.
/// </summary>
public static class Program
{
	const int MaxFrames = 60 * 60 * 5;

	public static int Main(string[] args)
	{
		EngineLoop.SetDataPaths(Path.Combine(Environment.CurrentDirectory, "PersistentData"),
			Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "StreamingAssets"));

		// The Main prefab: Main with its engine prefab and its database loader, whose prefabs are
		// the shared asset database and the character manager.
		GameObject mainPrefab = EngineLoop.CreatePrefab("Main");
		GameObject loaderObject = new GameObject("DatabaseLoader");
		loaderObject.transform.SetParent(mainPrefab.transform);
		DatabaseLoader databaseLoader = loaderObject.AddComponent<DatabaseLoader>();
		databaseLoader.prefabDatabasePrefab = CreateAssetDatabasePrefab();
		databaseLoader.characterManagerPrefab = EngineLoop.CreatePrefab("CharacterManager").AddComponent<CharacterManager>();
		global::Main main = mainPrefab.AddComponent<global::Main>();
		main.enginePrefab = EngineLoop.CreatePrefab("UnityXEngine").AddComponent<UnityXEngine>();
		main.databaseLoader = databaseLoader;

		GameObject inControlPrefab = EngineLoop.CreatePrefab("InControl");
		inControlPrefab.AddComponent<InControl.InControlManager>();

		// The first scene: a MainSpawner whose fields are set before it wakes, as the scene holds them.
		GameObject spawnerObject = new GameObject("MainSpawner");
		spawnerObject.SetActive(false);
		MainSpawner spawner = spawnerObject.AddComponent<MainSpawner>();
		spawner.mainPrefab = main;
		spawner.InControlPrefab = inControlPrefab;
		spawner.startState = "PreSplash";
		spawnerObject.SetActive(true);

		int frames = EngineLoop.RunUntilQuit(MaxFrames);
		Console.WriteLine(EngineLoop.hasQuit
			? "Host: the game quit after " + frames + " frames."
			: "Host: the game was still running after " + frames + " frames.");
		return EngineLoop.hasQuit ? 0 : 1;
	}

	static RAssetDatabase CreateAssetDatabasePrefab()
	{
		GameObject prefab = EngineLoop.CreatePrefab("RAssetDatabase");
		GameObject battleObjects = new GameObject("BattleObjectDatabase");
		battleObjects.transform.SetParent(prefab.transform);
		RAssetDatabase assetDatabase = prefab.AddComponent<RAssetDatabase>();
		assetDatabase.battleObjectDatabase = battleObjects.AddComponent<BattleObjectDatabase>();
		GameObject networkManagerPrefab = EngineLoop.CreatePrefab("NetworkManager");
		networkManagerPrefab.AddComponent<NetworkManager>();
		assetDatabase.battleObjectDatabase.networkManagerPrefab = networkManagerPrefab;
		return assetDatabase;
	}
}
