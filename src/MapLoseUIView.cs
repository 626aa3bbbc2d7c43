/*
 * Shows the tournament defeat screen. It fills a localized message with the dead robots' names and
 * the tournament name, labels the OK button, picks which defeat disc to display, and plays the
 * slide-in sound. Pressing OK unsubscribes the button, runs the slide-out and then raises
 * OnMainMenu.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using CustomUI;

public class MapLoseUIView : SlideUIMenu
{
    public event Action OnMainMenu;

    public TextMeshProUGUI titleLabel;
    public TextMeshProUGUI messageLabel;

    public GameObject arenaLoseDisc;
    public GameObject kernelLoseDisc;

    public UIButton okButton;

    public void Show(TournamentData tournamentData, List<RMRobot> deadRobots)
    {
        string message = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_not_survive_tournament");

        // deadRobots must hold at least one robot. The first name starts the text and the loop
        // joins the rest, so robots A, B and C read "A, B and C", and two robots read "A and B".
        string robotNameText = deadRobots[0].model.user.Robot.RobotName;

        if (deadRobots.Count > 1)
        {
            for (int i = 1; i < deadRobots.Count; i ++)
            {
                if (i == deadRobots.Count - 1)
                {
                    robotNameText += " and " + deadRobots[i].model.user.Robot.RobotName;
                }
                else
                {
                    robotNameText += ", " + deadRobots[i].model.user.Robot.RobotName;
                }
            }
        }

        message = message.Replace("#robotName", robotNameText);
        message = message.Replace("#tournamentName", tournamentData.name);

        titleLabel.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_you_lost").ToUpper();
        messageLabel.text = message.ToUpper();

        okButton.GetComponentInChildren<UiTextButton>().SetText(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_ok").ToUpper());

        okButton.OnClick += OnMainMenuButtonClick;

        // The last tournament is the one whose index equals NumTournaments - 1. With 8 tournaments
        // that is index 7, which shows the kernel disc instead of the arena disc.
        var isLastArena = (tournamentData.index == TournamentDatabase.NumTournaments - 1);

        arenaLoseDisc.SetActive(!isLastArena);
        kernelLoseDisc.SetActive(isLastArena);

        SetInitialSelectedUIElement(okButton.gameObject);

        MonoSingleton<AudioManager>.Instance.PlaySFX(MonoSingleton<GeneralAudioDatabase>.Instance.SlideIn,
                                    MonoSingleton<GeneralAudioDatabase>.Instance.SlideInLevel);
    }

    private void OnMainMenuButtonClick()
    {
        Debug.Log("OnMainMenuButtonClick");
        // Unsubscribing at once means further OK presses during the outro do not start another
        // outro.
        okButton.OnClick -= OnMainMenuButtonClick;

        Outro(() =>
        {
            if (OnMainMenu != null)
            {
                OnMainMenu();
            }
        });
    }
}
