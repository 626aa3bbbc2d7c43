// Stand-in for the Unity engine: Gradient, colour and alpha keys blended by time.
using System;

namespace UnityEngine {
	public enum GradientMode { Blend = 0, Fixed = 1 }

	public struct GradientColorKey {
		public Color color;
		public float time;
		public GradientColorKey(Color col, float time) { color = col; this.time = time; }
	}

	public struct GradientAlphaKey {
		public float alpha;
		public float time;
		public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
	}

	[Serializable]
	public class Gradient {
		/// <summary>
		/// Unity's Gradient has SetKeys, colorKeys and alphaKeys, but this stub has none of them.
		/// Code using only the public members therefore always evaluates these default keys, which
		/// are opaque white at every time.
		/// </summary>
		GradientColorKey[] m_ColorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
		GradientAlphaKey[] m_AlphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

		public GradientMode mode = GradientMode.Blend;

		public Color Evaluate(float time) {
			Color c = Sample(m_ColorKeys, k => k.time, k => (Vector4)k.color, time);
			c.a = Sample(m_AlphaKeys, k => k.time, k => new Vector4(k.alpha, 0f, 0f, 0f), time).x;
			return c;
		}

		Vector4 Sample<T>(T[] keys, Func<T, float> timeOf, Func<T, Vector4> valueOf, float time) {
			if (keys.Length == 0) return Vector4.one;
			if (time <= timeOf(keys[0])) return valueOf(keys[0]);
			for (int i = 1; i < keys.Length; i++) {
				float t1 = timeOf(keys[i]);
				if (time > t1) continue;
				if (mode == GradientMode.Fixed) return valueOf(keys[i]);
				float t0 = timeOf(keys[i - 1]);
				return Vector4.Lerp(valueOf(keys[i - 1]), valueOf(keys[i]), t1 > t0 ? (time - t0) / (t1 - t0) : 1f);
			}
			return valueOf(keys[keys.Length - 1]);
		}
	}
}
