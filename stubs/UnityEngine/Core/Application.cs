// Stand-in for the Unity engine: Application (data paths set by the host, Quit ending the frame loop, the legacy
// level loading of the scenes registered with EngineLoop) and Resources (the assets registered with EngineLoop).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {
	public static class Application {
		internal static string persistentPath, streamingPath;

		// Default to folders beside the running program.
		public static string persistentDataPath {
			get {
				string path = persistentPath ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PersistentData");
				Directory.CreateDirectory(path);
				return path;
			}
		}
		public static string streamingAssetsPath { get { return streamingPath ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "StreamingAssets"); } }

		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
		public static bool isEditor { get { return false; } }
		public static int targetFrameRate { get; set; } = -1;
		public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.Normal;

		// The frame loop ends after the current frame.
		public static void Quit() { Debug.Log("Application.Quit: the player stops after this frame"); EngineLoop.quitRequested = true; }

		public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }

		#region Levels
		// Only the scenes that a test or try registered with EngineLoop.RegisterScene are in the build.
		public static string loadedLevelName { get { return EngineLoop.loadedSceneName; } }
		public static bool CanStreamedLevelBeLoaded(string levelName) { return EngineLoop.HasScene(levelName); }
		public static AsyncOperation LoadLevelAsync(string levelName) { return LoadLevel(levelName, false); }
		public static AsyncOperation LoadLevelAdditiveAsync(string levelName) { return LoadLevel(levelName, true); }

		static AsyncOperation LoadLevel(string levelName, bool additive) {
			if (EngineLoop.HasScene(levelName)) return EngineLoop.LoadScene(levelName, additive);
			Debug.LogError("Level '" + levelName + "' couldn't be loaded because it has not been added to the build settings.");
			return new AsyncOperation { done = true };
		}
		#endregion
	}

	// Answers what a test or try registered with EngineLoop.RegisterResource, and null or nothing otherwise.
	public static class Resources {
		public static T Load<T>(string path) where T : Object {
			foreach (Object asset in EngineLoop.FindResources(path, false)) if (asset is T) return (T)asset;
			return null;
		}
		public static T[] LoadAll<T>(string path) where T : Object {
			List<T> found = new List<T>();
			foreach (Object asset in EngineLoop.FindResources(path, true)) if (asset is T) found.Add((T)asset);
			return found.ToArray();
		}
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { done = true }; }
	}
}
