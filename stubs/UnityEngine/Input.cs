// Stand-in for the Unity engine: Input. Headless: no key or mouse button is ever pressed, and the mouse
// stays where it is.
namespace UnityEngine {
	public static class Input {
		static Vector3 mouse = Vector3.zero;

		public static Vector3 mousePosition { get { return mouse; } }
		public static bool simulateMouseWithTouches { get; set; }

		public static bool GetKey(string name) { return false; }
		public static bool GetKeyDown(KeyCode key) { return false; }
		public static bool GetKeyDown(string name) { return false; }

		public static bool GetMouseButton(int button) { return false; }
		public static bool GetMouseButtonDown(int button) { return false; }
		public static bool GetMouseButtonUp(int button) { return false; }
	}
}
