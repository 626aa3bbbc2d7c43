/*
 * Runs the pre-splash sequence as a state machine with two drivers. Update moves on when the logo
 * video nears its end, or when loading finishes, and starts a fade to black. Each ScreenFade
 * completion calls Progress, which acts on the state Update left. Half a second after Start the
 * logo plays. If Main is already initialized when the logo ends, the flow goes straight to the
 * title menu. Otherwise a loading screen is faded in and held until initialization completes.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.Video;

public class RPreSplashMenu : MonoBehaviour
{
	private enum State
	{
		PreLogo = 0,
		PlayingLogo = 1,
		PostLogoFadeIn = 2,
		FadingOutToLoading = 3,
		Loading = 4,
		AfterLoadingFadeIn = 5,
		Done = 6
	}

	public VideoPlayer AnimatedDallanoLogo;

	public TextMeshProUGUI Text;

	public GameObject Loading;

	private ScreenFade screenFade;

	private State currentState;

	private void Awake()
	{
		Loading.gameObject.SetActive(false);
		Debug.Log("PreSplashMenu::Awake - " + Time.realtimeSinceStartup);
		screenFade = Camera.main.GetComponent<ScreenFade>();
		screenFade.SetColor(Color.clear);
		currentState = State.PreLogo;
		ScreenFade.OnComplete += Progress;
	}

	private IEnumerator Start()
	{
		yield return new WaitForSeconds(0.5f);
		Progress();
	}

	private void OnDestroy()
	{
		ScreenFade.OnComplete -= Progress;
	}

	private void Progress()
	{
		Debug.Log("PreSplashMenu::Progress - " + Time.realtimeSinceStartup);
		// In PlayingLogo, Loading and Done the choice is left to Update, so a fade that completes
		// in those states changes nothing.
		switch (currentState)
		{
		case State.PreLogo:
		{
			currentState = State.PlayingLogo;
			AudioSource targetAudioSource = AnimatedDallanoLogo.GetTargetAudioSource(0);
			targetAudioSource.volume = GameSaveManager.GetMusicLevel();
			AnimatedDallanoLogo.Play();
			break;
		}
		case State.PostLogoFadeIn:
			Text.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_loading").ToUpper();
			// A missing localization key comes back as text starting with TEXT NOT FOUND, so the
			// label is hidden; Update keeps retrying the lookup each frame.
			if (Text.text.StartsWith("TEXT NOT FOUND"))
			{
				Text.gameObject.SetActive(false);
			}
			Loading.gameObject.SetActive(true);
			AnimatedDallanoLogo.gameObject.SetActive(false);
			screenFade.FadeToClear();
			currentState = State.FadingOutToLoading;
			break;
		case State.FadingOutToLoading:
			currentState = State.Loading;
			break;
		case State.AfterLoadingFadeIn:
			PersistentMonoSingleton<Main>.Instance.game.StateMachine.ChangeState("RTitleMenuState");
			currentState = State.Done;
			break;
		}
	}

	private void Update()
	{
		if (!(screenFade == null))
		{
			if (currentState == State.PlayingLogo)
			{
				if (LogoFinished())
				{
					if (LogoAndLoadFinished())
					{
						currentState = State.AfterLoadingFadeIn;
					}
					else
					{
						currentState = State.PostLogoFadeIn;
					}
					screenFade.FadeToBlack();
				}
				else
				{
					Debug.Log("RPreSplashMenu: frame " + AnimatedDallanoLogo.frame + " / " + AnimatedDallanoLogo.clip.frameCount);
				}
			}
			else if (currentState == State.Loading && LogoAndLoadFinished())
			{
				currentState = State.AfterLoadingFadeIn;
				screenFade.FadeToBlack();
			}
			if (!Text.gameObject.activeInHierarchy)
			{
				Text.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_loading").ToUpper();
				if (!Text.text.StartsWith("TEXT NOT FOUND"))
				{
					Text.gameObject.SetActive(true);
				}
			}
		}
	}

	private bool LogoAndLoadFinished()
	{
		return LogoFinished() && PersistentMonoSingleton<Main>.Instance.HasBeenInit;
	}

	private bool LogoFinished()
	{
		// A hidden logo, as after PostLogoFadeIn, counts as finished.
		if (!AnimatedDallanoLogo.gameObject.activeSelf)
		{
			return true;
		}
		// The frame >= 0 check stops a negative frame from becoming a huge value when cast to
		// ulong. Example: with 120 frames the logo counts as finished from frame 117.
		return AnimatedDallanoLogo.frame >= 0 && (ulong)AnimatedDallanoLogo.frame >= AnimatedDallanoLogo.clip.frameCount - 3;
	}
}
