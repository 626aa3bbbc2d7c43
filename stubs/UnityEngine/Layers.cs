// Stand-in for the Unity engine: LayerMask and SortingLayer. The project's own layer names (kept in
// Unity's project settings, not in code) get numbers the first time they are asked for.
using System.Collections.Generic;

namespace UnityEngine {
	public struct LayerMask {
		static readonly List<string> layerNames = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

		int m_Mask;

		public int value { get { return m_Mask; } set { m_Mask = value; } }

		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }

		// Built-in layers keep Unity's numbers; any other name gets the next free one of 8..31, -1 when none is left.
		public static int NameToLayer(string layerName) {
			if (string.IsNullOrEmpty(layerName)) return -1;
			int i = layerNames.IndexOf(layerName);
			if (i >= 0) return i;
			if (layerNames.Count >= 32) return -1;
			layerNames.Add(layerName);
			return layerNames.Count - 1;
		}
	}

	public struct SortingLayer {
		static readonly List<string> names = new List<string> { "Default" };

		// "Default" is 0; other names get ids in the order they are first asked for.
		public static int NameToID(string name) {
			if (name == null) return 0;
			int i = names.IndexOf(name);
			if (i >= 0) return i;
			names.Add(name);
			return names.Count - 1;
		}

		public static string IDToName(int id) { return id >= 0 && id < names.Count ? names[id] : "<unknown layer>"; }
	}
}
