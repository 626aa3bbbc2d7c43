// Stand-in for the Unity engine: Random, one seedable generator (InitState makes runs repeatable).
namespace UnityEngine {
	public static class Random {
		static System.Random generator = new System.Random();

		public static void InitState(int seed) { generator = new System.Random(seed); }

		// 0..1, both ends included.
		public static float value { get { return generator.Next(0x1000001) / (float)0x1000000; } }

		// min..max, both ends included.
		public static float Range(float min, float max) { return min + (max - min) * value; }

		// min..max-1; min when they are equal; when min > max, max+1..min.
		public static int Range(int min, int max) {
			if (min < max) return (int)(min + (long)(generator.NextDouble() * ((long)max - min)));
			if (min > max) return (int)(min - (long)(generator.NextDouble() * ((long)min - max)));
			return min;
		}

		public static Vector3 insideUnitSphere {
			get {
				while (true) {
					Vector3 p = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
					if (p.sqrMagnitude <= 1f) return p;
				}
			}
		}

		public static Color ColorHSV() { return ColorHSV(0f, 1f, 0f, 1f, 0f, 1f, 1f, 1f); }

		public static Color ColorHSV(float hueMin, float hueMax, float saturationMin, float saturationMax, float valueMin, float valueMax, float alphaMin, float alphaMax) {
			float h = Mathf.Lerp(hueMin, hueMax, value), s = Mathf.Lerp(saturationMin, saturationMax, value), v = Mathf.Lerp(valueMin, valueMax, value);
			Color c = Color.HSVToRGB(h, s, v);
			c.a = Mathf.Lerp(alphaMin, alphaMax, value);
			return c;
		}
	}
}
