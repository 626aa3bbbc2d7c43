// Stand-in for the Unity engine: Screen and Cursor; there is no window, so they only hold their values.
namespace UnityEngine {
	public static class Screen {
		public static int width { get { return 1920; } }
		public static int height { get { return 1080; } }
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public static class Cursor {
		public static bool visible { get; set; } = true;
	}
}
