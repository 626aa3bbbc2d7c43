/*
 * Shows the end-of-match results for a two-player versus match, then waits for Continue. Show
 * fills one panel per player from the first two users in the battle config, together with the
 * match's win counts and cash. Continue plays Outro and then raises OnContinue.
 */
using System;
using UnityEngine;

public class RBVersusBattleEndUIView : SlideUIMenu
{
    public event Action OnContinue;

    public UnityEngine.UI.Text title;
    public MultiplayerResults_RobotUIView p1Panel;
    public MultiplayerResults_RobotUIView p2Panel;
    public CustomUI.UIButton continueButton;

    public void Show(BattleConfig battleConfig, VersusMatch versusMatch, bool hasP1Won, bool hasP2Won)
    {
        title.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_results").ToUpper();
        continueButton.GetComponentInChildren<UiTextButton>().SetText(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_continue").ToUpper());

        // Index 0 pairs with the p1 figures and index 1 with p2, so userList must hold at least
        // two users in that order.
        p1Panel.Init(battleConfig.userList[0], versusMatch.p1NumWins, versusMatch.p1Cash, hasP1Won);
        p2Panel.Init(battleConfig.userList[1], versusMatch.p2NumWins, versusMatch.p2Cash, hasP2Won);
        continueButton.OnClick += HandleOnContinueClick;

        MonoSingleton<AudioManager>.Instance.PlaySFX(MonoSingleton<GeneralAudioDatabase>.Instance.SlideIn, MonoSingleton<GeneralAudioDatabase>.Instance.SlideInLevel, false);
    }

    private void HandleOnContinueClick()
    {
        // Removing the handler before Outro means each Show allows only one Continue.
        continueButton.OnClick -= HandleOnContinueClick;

        Outro(() =>
        {
            if (OnContinue != null)
            {
                OnContinue();
            }
        });
    }
}
