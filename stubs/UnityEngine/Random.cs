// Stand-in for the Unity engine: Random, one seedable generator (InitState or seed make runs repeatable).
namespace UnityEngine {
	public static class Random {
		static System.Random generator = new System.Random();
		static int currentSeed;

		public static void InitState(int seed) { currentSeed = seed; generator = new System.Random(seed); }

		public static int seed { get { return currentSeed; } set { InitState(value); } }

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

		public static Vector2 insideUnitCircle {
			get {
				while (true) {
					Vector2 p = new Vector2(Range(-1f, 1f), Range(-1f, 1f));
					if (p.sqrMagnitude <= 1f) return p;
				}
			}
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
