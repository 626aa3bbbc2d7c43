// Stand-in for the Unity engine: Application (data paths set by the host, Quit ending the frame loop, the legacy
// level loading: no scene is written, so no level can be loaded) and Resources (no asset is written).
using System;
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
		public static string loadedLevelName { get { return ""; } }
		public static bool CanStreamedLevelBeLoaded(string levelName) { return false; }
		public static AsyncOperation LoadLevelAsync(string levelName) { return NoLevel(levelName); }
		public static AsyncOperation LoadLevelAdditiveAsync(string levelName) { return NoLevel(levelName); }

		static AsyncOperation NoLevel(string levelName) {
			Debug.LogError("Level '" + levelName + "' couldn't be loaded because it has not been added to the build settings.");
			return new AsyncOperation { done = true };
		}
		#endregion
	}

	public static class Resources {
		public static T Load<T>(string path) where T : Object { return null; }
		public static T[] LoadAll<T>(string path) where T : Object { return new T[0]; }
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { done = true }; }
	}
}
