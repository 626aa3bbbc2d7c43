// Stand-in for the Unity engine: immediate-mode GUI (GUI, GUILayout, GUISkin, GUIStyle). Headless: nothing is
// drawn, no button is ever clicked, and controls hand back the value they were given.
using System.Collections.Generic;

namespace UnityEngine {
	public class GUIStyleState {
		public Color textColor = Color.black;
	}

	public class GUIStyle {
		public string name = string.Empty;
		public TextAnchor alignment;
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();

		public GUIStyle() { }
	}

	public class GUISkin {
		readonly Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>(System.StringComparer.OrdinalIgnoreCase);

		public GUIStyle box { get { return GetStyle("box"); } }

		// The skin's styles are shared: a change to one shows in every later use of it.
		public GUIStyle GetStyle(string styleName) {
			GUIStyle style;
			// In this stub, an unknown name creates and keeps a new empty style. Unity instead
			// logs a warning and returns its fallback error style.
			if (!styles.TryGetValue(styleName, out style)) styles[styleName] = style = new GUIStyle { name = styleName };
			return style;
		}
	}

	public sealed class GUILayoutOption {
		internal GUILayoutOption() { }
	}

	public static class GUI {
		public static GUISkin skin = new GUISkin();
		public static bool enabled = true;
		public static Color color = Color.white;

		public static void Label(Rect position, string text) { }
		public static void Label(Rect position, string text, GUIStyle style) { }
		public static void Box(Rect position, string text, GUIStyle style) { }
		public static bool Button(Rect position, string text) { return false; }
	}

	public static class GUILayout {
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }

		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
		public static void EndScrollView() { }

		public static void Label(string text, params GUILayoutOption[] options) { }
		public static void Box(string text, params GUILayoutOption[] options) { }
		public static bool Button(string text, params GUILayoutOption[] options) { return false; }
		public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { return value; }
		public static int SelectionGrid(int selected, string[] texts, int xCount, params GUILayoutOption[] options) { return selected; }
	}
}
