// Stand-in for Unity's video player (UnityEngine.Video): VideoPlayer and VideoClip. Nothing is shown: after Play,
// the player's frame advances with the engine's frames up to the clip's last frame.
namespace UnityEngine.Video {
	public sealed class VideoPlayer : Behaviour {
		VideoClip clipValue;
		int playStartFrame = -1;

		// Another clip starts again from its first frame.
		public VideoClip clip {
			get { return clipValue; }
			set { clipValue = value; if (playStartFrame >= 0) playStartFrame = Time.frameCount; }
		}

		public long frame {
			get {
				if (playStartFrame < 0 || clipValue == null || clipValue.frameCount == 0) return 0;
				return (long)System.Math.Min((ulong)(Time.frameCount - playStartFrame), clipValue.frameCount - 1);
			}
		}

		public void Play() { playStartFrame = Time.frameCount; }

		// The audio goes to an AudioSource; here it is the one on the player's own object.
		public AudioSource GetTargetAudioSource(ushort trackIndex) { return GetComponent<AudioSource>(); }
	}

	public sealed class VideoClip : Object {
		public ulong frameCount { get; set; }
	}
}
