// Stand-in for the Unity engine: Animator. There are no animation clips: the animator keeps the state last
// played on each layer (at the normalized time it was given) and the parameters set on it.
using System.Collections.Generic;

namespace UnityEngine {
	public struct AnimatorStateInfo {
		internal int m_FullPath;
		internal int m_Name;
		internal float m_NormalizedTime;

		public int fullPathHash { get { return m_FullPath; } }
		public int shortNameHash { get { return m_Name; } }
		public float normalizedTime { get { return m_NormalizedTime; } }

		// The name may be the short one or the full path ("Base Layer.Idle").
		public bool IsName(string name) { int hash = Animator.StringToHash(name); return hash == m_FullPath || hash == m_Name; }
	}

	public class Animator : Behaviour {
		readonly Dictionary<int, AnimatorStateInfo> states = new Dictionary<int, AnimatorStateInfo>();
		readonly Dictionary<int, float> layerWeights = new Dictionary<int, float>();
		readonly Dictionary<int, object> parameters = new Dictionary<int, object>();

		public float speed = 1f;

		// Layer -1 means the first layer that has the state; without a controller that is layer 0.
		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) {
			if (layer < 0) layer = 0;
			int dot = stateName.LastIndexOf('.');
			string shortName = dot >= 0 ? stateName.Substring(dot + 1) : stateName;
			string fullPath = dot >= 0 ? stateName : (layer == 0 ? "Base Layer" : "Layer " + layer) + "." + stateName;
			Enter(layer, StringToHash(fullPath), StringToHash(shortName), normalizedTime);
		}

		// The state is named by the hash of its full path or of its short name.
		public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity) {
			if (layer < 0) layer = 0;
			AnimatorStateInfo current;
			if (states.TryGetValue(layer, out current) && (current.m_FullPath == stateNameHash || current.m_Name == stateNameHash))
				Enter(layer, current.m_FullPath, current.m_Name, normalizedTime);
			else
				Enter(layer, stateNameHash, stateNameHash, normalizedTime);
		}

		// Without a time given, a state already playing keeps its time and a new one starts from 0.
		void Enter(int layer, int fullPath, int shortName, float normalizedTime) {
			AnimatorStateInfo current;
			bool same = states.TryGetValue(layer, out current) && current.m_FullPath == fullPath;
			if (float.IsNegativeInfinity(normalizedTime)) normalizedTime = same ? current.m_NormalizedTime : 0f;
			states[layer] = new AnimatorStateInfo { m_FullPath = fullPath, m_Name = shortName, m_NormalizedTime = normalizedTime };
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) {
			AnimatorStateInfo info;
			states.TryGetValue(layerIndex, out info);
			return info;
		}

		public void SetLayerWeight(int layerIndex, float weight) { layerWeights[layerIndex] = weight; }

		public void SetBool(string name, bool value) { parameters[StringToHash(name)] = value; }
		public void SetInteger(string name, int value) { parameters[StringToHash(name)] = value; }

		// Unity's hash of a name is its CRC-32.
		public static int StringToHash(string name) {
			byte[] bytes = System.Text.Encoding.UTF8.GetBytes(name ?? "");
			return (int)Crc32(bytes, 0, bytes.Length);
		}

		static uint[] crcTable;

		internal static uint Crc32(byte[] data, int offset, int count) {
			if (crcTable == null) {
				uint[] table = new uint[256];
				for (uint n = 0; n < 256; n++) {
					uint c = n;
					for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
					table[n] = c;
				}
				crcTable = table;
			}
			uint crc = 0xFFFFFFFFu;
			for (int i = offset; i < offset + count; i++) crc = crcTable[(crc ^ data[i]) & 0xFF] ^ (crc >> 8);
			return crc ^ 0xFFFFFFFFu;
		}
	}
}
