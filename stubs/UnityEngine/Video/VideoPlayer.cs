// Stand-in for Unity's video player (UnityEngine.Video): VideoPlayer and VideoClip. Nothing plays: a clip
// never advances past its first frame.
namespace UnityEngine.Video {
	public sealed class VideoPlayer : Behaviour {
		public VideoClip clip { get; set; }

		public long frame { get { return 0; } }

		public void Play() { }

		// The audio goes to an AudioSource; here it is the one on the player's own object.
		public AudioSource GetTargetAudioSource(ushort trackIndex) { return GetComponent<AudioSource>(); }
	}

	public sealed class VideoClip : Object {
		public ulong frameCount { get; set; }
	}
}
