// Stand-in for the Unity engine: Time, advanced by EngineLoop by a fixed 1/60 s a frame (scaled by timeScale).
namespace UnityEngine {
	public static class Time {
		const double frameTime = 1.0 / 60.0;
		static double scaled, unscaled;

		public static float deltaTime { get; internal set; }
		public static float time { get { return (float)scaled; } }
		public static float timeSinceLevelLoad { get { return (float)scaled; } }
		public static float unscaledDeltaTime { get; private set; }
		public static float unscaledTime { get { return (float)unscaled; } }
		// Advances with the frames, not the wall clock, so that runs repeat.
		public static float realtimeSinceStartup { get { return (float)unscaled; } }
		public static int frameCount { get; private set; }
		public static float timeScale { get; set; } = 1f;

		internal static void Advance() {
			frameCount++;
			unscaledDeltaTime = (float)frameTime;
			unscaled += frameTime;
			deltaTime = (float)(frameTime * timeScale);
			scaled += frameTime * timeScale;
		}

		internal static void Reset() {
			scaled = unscaled = 0;
			deltaTime = unscaledDeltaTime = 0f;
			frameCount = 0;
			timeScale = 1f;
		}
	}
}
