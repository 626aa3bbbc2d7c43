/*
 * Slide-in menu shown when a game is won. Show picks the title text and disc for a quick battle or
 * a tournament battle, labels the OK button, stops all sounds, starts the win music and plays the
 * slide-in sound. A click on OK unhooks the handler, runs the outro, and raises OnMenuClosed when
 * the outro ends.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using CustomUI;
using TMPro;

public class GameCompleteUIView : SlideUIMenu
{
	public event System.Action OnMenuClosed;
	public GameObject tournamentBattleDisc;
	public GameObject quickBattleDisc;
	public TextMeshProUGUI titleLabel;
	public UIButton okButton;

	public void Show(bool isQuickBattle)
	{
        if (isQuickBattle)
        {
            titleLabel.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_kernel_defeated_quickbattle").ToUpper();
        }
        else
        {
            titleLabel.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_kernel_defeated").ToUpper();
        }

        // Exactly one of the two discs is active, depending on the battle kind.
        tournamentBattleDisc.SetActive(!isQuickBattle);
        quickBattleDisc.SetActive(isQuickBattle);
        okButton.GetComponentInChildren<UiTextButton>().SetText(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_ok").ToUpper());
        // Each Show adds this handler and the first click removes it, so each Show leads to one
        // outro.
        okButton.OnClick += OnOkButtonClick;
        AudioClip clip = PersistentMonoSingleton<MusicDatabase>.Instance.GetWinMusic();
        // Every sound is stopped before PlayMusic, so the win music starts on its own.
        MonoSingleton<AudioManager>.Instance.KillAllSounds();
        MonoSingleton<AudioManager>.Instance.PlayMusic(clip);
        MonoSingleton<AudioManager>.Instance.PlaySFX (MonoSingleton<GeneralAudioDatabase>.Instance.SlideIn, MonoSingleton<GeneralAudioDatabase>.Instance.SlideInLevel, false); 
	}

	void OnOkButtonClick()
	{
		okButton.OnClick -= OnOkButtonClick;
		Outro(OnOutroEnd);
	}

	void OnOutroEnd()
	{
		if (OnMenuClosed!=null) OnMenuClosed();
	}
}
