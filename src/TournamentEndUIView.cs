/*
 * End-of-tournament results panel. It fills the localized title, difficulty, money earned and
 * overkill damage, starts the star rank animation and plays the slide-in sound. The OK button
 * unsubscribes itself, runs the Outro slide and passes it a callback that raises OnMenuClosed.
 */
using System;
using UnityEngine;
using TMPro;

public class TournamentEndUIView : SlideUIMenu
{
	public TextMeshProUGUI titleLabel;
	public TextMeshProUGUI difficultyLabel;
	public TournamentEndUI_StarRank starRank;
	public TextMeshProUGUI moneyEarnedTitle;
	public TextMeshProUGUI moneyEarnedLabel;
	public TextMeshProUGUI inflictedDamageTitle;
	public TextMeshProUGUI inflictedDamageLabel;
	public CustomUI.UIButton okButton;
	
	//--------------------------------------------------------------
    
    public event Action OnMenuClosed;

	public void Show(int rank, int totalCash, int totalOverkill, bool isT8, int index)
	{
        // This title is overwritten below by the tournament-complete text, so only that text is
        // shown.
        titleLabel.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_rank").ToUpper();
        
        // Tutorial tournaments show a not-applicable difficulty instead of the chosen level.
        if (!PersistentMonoSingleton<Main>.Instance.currentTournament.tournamentData.IsTutorial)
		{
			difficultyLabel.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_difficulty").ToUpper() + ": " + PersistentMonoSingleton<Main>.Instance.GetDifficultyLevelText().ToUpper();
		}
		else
		{
			difficultyLabel.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_difficulty").ToUpper() + ": " + MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_difficulty_not_applicable").ToUpper();
		}
		
		
		string title = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_tournament_complete");
		// #index in the localized text becomes the tournament number; for example, index 3 shows
		// as 3.
		title = title.Replace("#index", index.ToString());
        titleLabel.text = title.ToUpper();

		// isT8 selects a separate localized money title.
		if (isT8)
		{
			moneyEarnedTitle.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_money_earned_T8").ToUpper();
		}
		else
		{
	        moneyEarnedTitle.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_money_earned").ToUpper();
		}

        inflictedDamageTitle.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_inflicted_overkill").ToUpper();

		string moneySprite = MonoSingleton<LocalizedTextDatabase>.Instance.RetrieveCustomSpriteTag("_money_");
		// The money sprite tag is placed before the raw total; for example, 1500 shows as the tag
		// followed by 1500.
		moneyEarnedLabel.text = moneySprite + totalCash;
		
		inflictedDamageLabel.text = totalOverkill.ToString();
		
		okButton.GetComponentInChildren<UiTextButton>().SetText(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_ok").ToUpper());
		
		// Each Show adds one subscription, which the click removes.
		okButton.OnClick += OnOkButtonClick;
	
		starRank.Init();
		starRank.ShowAnimation(rank);
		
		MonoSingleton<AudioManager>.Instance.PlaySFX(MonoSingleton<GeneralAudioDatabase>.Instance.SlideIn, MonoSingleton<GeneralAudioDatabase>.Instance.SlideInLevel, false);
	}
	
	private void OnOkButtonClick()
	{
		okButton.OnClick -= OnOkButtonClick;
		
		// OnMenuClosed is raised from the callback handed to Outro, not straight from the click.
		Outro(() => {
			if (OnMenuClosed != null)
			{
				OnMenuClosed();
			}
		});
	}
}
