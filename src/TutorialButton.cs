/*
 * Prologue entry in the tournament menu. Init stores the tutorial tournament and sets a localized
 * label, and each click raises OnTournamentClick with that data, as TournamentButton does for
 * regular tournaments.
 */
using System;
using UnityEngine.UI;
using CustomUI;

public class TutorialButton : UISelectableButton
{
    public Text tournamentLabel;
    public event Action<TournamentData> OnTournamentClick;
    private TournamentData tournamentData;

    public void Init(TournamentData tournamentData)
    {
        this.tournamentData = tournamentData;
        OnClick += HandleOnClick;

        tournamentLabel.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_prolog").ToUpper();
    }


    private void HandleOnClick()
    {
        if (OnTournamentClick != null)
        {
            OnTournamentClick(tournamentData);
        }
    }
}
