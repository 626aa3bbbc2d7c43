// Stand-in for the Unity engine: ParticleSystem. No particles are made; the system holds its settings (through
// its modules too, which write back to it as in Unity) and whether it is playing.
namespace UnityEngine {
	public class ParticleSystem : Component {
		public float startSpeed = 5f;
		public float startSize = 1f;
		public float startLifetime = 5f;
		public int maxParticles = 1000;
		public float emissionRate = 10f;
		public bool isPlaying { get; private set; }

		/// <summary>
		/// Play only sets isPlaying, which stays true afterwards, unlike in Unity, where a
		/// non-looping system stops playing once it finishes; Clear does nothing.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Clear() { }

		public MainModule main { get { return new MainModule(this); } }
		public EmissionModule emission { get { return new EmissionModule(this); } }

		/// <summary>
		/// This stub holds only a constant, unlike Unity's MinMaxCurve, which also holds curves and
		/// random ranges.
		/// </summary>
		public struct MinMaxCurve {
			public float constant;
			public MinMaxCurve(float constant) { this.constant = constant; }
			public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
		}

		public struct MainModule {
			readonly ParticleSystem system;
			internal MainModule(ParticleSystem system) { this.system = system; }

			public MinMaxCurve startSpeed { get { return system.startSpeed; } set { system.startSpeed = value.constant; } }
			public MinMaxCurve startSize { get { return system.startSize; } set { system.startSize = value.constant; } }
			public MinMaxCurve startLifetime { get { return system.startLifetime; } set { system.startLifetime = value.constant; } }
			public int maxParticles { get { return system.maxParticles; } set { system.maxParticles = value; } }
		}

		public struct EmissionModule {
			readonly ParticleSystem system;
			internal EmissionModule(ParticleSystem system) { this.system = system; }

			public MinMaxCurve rateOverTime { get { return system.emissionRate; } set { system.emissionRate = value.constant; } }
		}
	}
}
