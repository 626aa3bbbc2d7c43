/*
 * Plays one tournament's video between two screen fades, stepping through FadingIn, PlayingVideo,
 * FadingOut and Done. Init fades the camera's ScreenFade in from black, and the static
 * fade-complete event then starts playback. Update watches for the last frame and fades to black,
 * and the next fade completion raises OnEnd. SetClip is called before Init, so the chosen clip is
 * in place when playback starts.
 */
using UnityEngine;
using UnityEngine.Video;

public class RCutScene : MonoBehaviour {

    public event System.Action OnEnd;

    [SerializeField]
    public VideoPlayer videoPlayer;

    [SerializeField]
    public VideoClip[] videoClips;

    private enum State {
        FadingIn,
        PlayingVideo,
        FadingOut,
        Done
    };

    // -------------------------------------------------------------------------

    ScreenFade screenFade;
    State currentState;

    public void Init() {
        screenFade = Camera.main.GetComponent<ScreenFade>();
        screenFade.SetColor(Color.black);
        screenFade.FadeToClear();
        ScreenFade.OnComplete += OnFadeCopmplete;

        currentState = State.FadingIn;
    }

    public void SetClip(int tournamentID){
		// An out-of-range id leaves the current clip in place.
		if (tournamentID < videoClips.Length) {
			videoPlayer.clip = videoClips [tournamentID];
		}
    }

	public bool tournamentHasCutScene(int tournamentID){ 
        return (tournamentID < videoClips.Length);
    }

    // -------------------------------------------------------------------------

    void OnDestroy() {
        ScreenFade.OnComplete -= OnFadeCopmplete;

    }

    void OnFadeCopmplete() {
        switch (currentState) {
            case State.FadingIn:
                // Music
                screenFade.Clear();
                MonoSingleton<AudioManager>.Instance.FadeOutMusic();

                // Video
                AudioSource audioSource = videoPlayer.GetTargetAudioSource(0);
                // The game music is fading out, so the saved music level is applied to the video's
                // first audio track instead.
                audioSource.volume = GameSaveManager.GetMusicLevel();

                videoPlayer.Play();
                currentState = State.PlayingVideo;
                break;
            case State.FadingOut:
                if (OnEnd != null)
                    OnEnd();
                // Once in Done, any later fade completions are ignored.
                currentState = State.Done;
                break;
        }
    }

    void Update() { 

        if (screenFade == null)
            return;


        if (currentState == State.PlayingVideo) {
            // frame is -1 before playback starts, hence the check before the unsigned cast; with
            // 300 frames, the fade begins at frame 299.
            if (videoPlayer.frame >= 0 && (ulong)videoPlayer.frame >= videoPlayer.clip.frameCount - 1) {
                screenFade.FadeToBlack();
                currentState = State.FadingOut;
            }
        }
    }

}
