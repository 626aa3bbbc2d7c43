// Stand-in for SteamManager, Steamworks.NET's sample script: the Steam client counts as running,
// so Initialized is true. Its hidden object, made on first use as the sample makes it, runs
// SteamAPI.RunCallbacks every frame.
using Steamworks;
using UnityEngine;

public class SteamManager : MonoBehaviour {
	static SteamManager instance;

	public static bool Initialized {
		get {
			if (instance == null) {
				var gameObject = new GameObject("SteamManager");
				DontDestroyOnLoad(gameObject);
				instance = gameObject.AddComponent<SteamManager>();
			}
			return true;
		}
	}

	void Update() {
		SteamAPI.RunCallbacks();
	}
}
