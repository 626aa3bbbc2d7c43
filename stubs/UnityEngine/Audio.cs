// Stand-in for the Unity engine: sound. Nothing is heard; an AudioSource plays its clip on the unscaled clock
// (pitch sets the rate and the direction) and stops by itself at the clip's end unless it loops.
namespace UnityEngine {
	public class AudioClip : Object {
		int m_Samples;
		int m_Frequency = 44100;

		AudioClip() { }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) {
			return new AudioClip { name = name, m_Samples = lengthSamples, m_Frequency = frequency };
		}

		public float length { get { return m_Frequency > 0 ? (float)m_Samples / m_Frequency : 0f; } }
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool mute;

		float position;
		float runStart = -1f;

		float Now { get { return Time.unscaledTime; } }

		// Seconds into the clip.
		public float time {
			get { return Position(); }
			set { position = value; if (runStart >= 0f) runStart = Now; }
		}

		float Position() {
			if (runStart < 0f || clip == null) return position;
			float p = position + (Now - runStart) * pitch;
			float length = clip.length;
			if (loop && length > 0f) return Mathf.Repeat(p, length);
			return Mathf.Clamp(p, 0f, length);
		}

		bool AtEnd(float p) { return clip == null || (!loop && (pitch >= 0f ? p >= clip.length : p <= 0f)); }

		public bool isPlaying { get { return runStart >= 0f && !AtEnd(Position()); } }

		// Starts the clip from the current time, or from the start when it had run out.
		public void Play() {
			if (clip == null) return;
			float p = Position();
			position = AtEnd(p) ? (pitch >= 0f ? 0f : clip.length) : p;
			runStart = Now;
		}

		public void Stop() { position = 0f; runStart = -1f; }

		// No sound is made, so every sample is silence.
		public void GetOutputData(float[] samples, int channel) { System.Array.Clear(samples, 0, samples.Length); }
		public void GetSpectrumData(float[] samples, int channel, FFTWindow window) { System.Array.Clear(samples, 0, samples.Length); }
	}

	public class AudioLowPassFilter : Behaviour {
		public float cutoffFrequency = 5000f;
	}

	public static class AudioSettings {
		public static int outputSampleRate { get { return 48000; } }
	}
}
