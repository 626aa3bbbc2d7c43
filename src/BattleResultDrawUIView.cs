/*
 * Shows the draw result screen. It localizes the title and the continue button, rebuilds both
 * players' robot previews in the losing pose, and shows the time tag only when online. It then
 * slides the menu in; pressing continue slides it out and raises OnEnd afterwards.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using CustomUI;
using System;

public class BattleResultDrawUIView : SlideUIMenu 
{
    public Action OnEnd;

    public GameObject p1Robot;
    public GameObject p2Robot;
    public TextMeshProUGUI title;
    public Text timeLabel;
    public GameObject timeTag;
    public UIButton continueButton;

    public void Show( RBModel model )
    {
        title.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_draw").ToUpper();
        continueButton.GetComponentInChildren<UiTextButton>()
            .SetText(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_continue").ToUpper());

        // Needs at least two players in slots 0 and 1 that are RBRobot instances. The as-cast
        // yields null for any other type, and then p1.robot throws.
        var p1 = (model.playerManager.players[0] as RBRobot);
        var p2 = (model.playerManager.players[1] as RBRobot);

        p1Robot = RBUIUtil.CreateUIRobot(
            p1Robot, p1.robot.Character, RBUIAnimationName.Lose);
        p2Robot = RBUIUtil.CreateUIRobot(
            p2Robot, p2.robot.Character, RBUIAnimationName.Lose);

        timeTag.SetActive(PersistentMonoSingleton<Main>.Instance.isOnline);

        Intro();

        continueButton.OnClick += OnContinueButtonClick;
    }

    void OnContinueButtonClick()
    {
        // Removing the handler before the outro means further clicks during the slide-out do
        // nothing, so OnEnd is raised once per Show.
        continueButton.OnClick -= OnContinueButtonClick;

        Outro(delegate() {
            if (OnEnd != null)
            {
                OnEnd();
            }
        });
    }

}
