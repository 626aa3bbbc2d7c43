/*
 * Sets up one tournament entry in the selection menu. Init stores the tournament, shows the locked
 * or unlocked look, builds the label and fills the best-star display for unlocked entries. It
 * enables the button only when unlocked, and a click forwards the stored data through
 * OnTournamentClick.
 */
using System;
using CustomUI;
using UnityEngine.UI;
using UnityEngine;

public class TournamentButton : UISelectableButton
{
    public Text lockedTournamentLabel;
    public Text tournamentLabel;
    public Text numArenasLabel;
    public GameObject starHolder;
    public GameObject locked;
    public GameObject unlocked;

    private RBRankUpUI_Star[] stars;
    public event Action<TournamentData> OnTournamentClick;

    private TournamentData tournamentData;

    public void Init(TournamentData tournamentData, bool isUnlocked)
    {
        this.tournamentData = tournamentData;
        // Each Init call adds another HandleOnClick subscription, so Init should run once per
        // button or a click raises the event repeatedly.
        OnClick += HandleOnClick;

        locked.SetActive(!isUnlocked);
        unlocked.SetActive(isUnlocked);

        string tournamentLabelDesc = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_tournament") + " " + tournamentData.index;

        // While locked, entries past GameConfig.maxTournament on a press copy, or past tournament
        // 3 in a trial, show a not-available label instead of their number.
        if (GameConfig.isPressCopy)
        {
            if (!isUnlocked && tournamentData.index > GameConfig.maxTournament)
            {
                tournamentLabelDesc = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_notAvailable").ToUpper();
            }
        }

        if (PersistentMonoSingleton<PlatformManager>.Instance.GetIsTrial())
        {
            if (!isUnlocked && tournamentData.index > 3)
            {
                tournamentLabelDesc = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_notAvailable").ToUpper();
            }
        }

        lockedTournamentLabel.text = tournamentLabelDesc.ToUpper();
        tournamentLabel.text = tournamentLabelDesc.ToUpper();

        numArenasLabel.text = tournamentData.numArenas.ToString();

        if (isUnlocked)
        {
            stars = starHolder.GetComponentsInChildren<RBRankUpUI_Star>();
            // Best stars are saved under a key per tournament index. For example, with 2 saved and
            // three stars, stars 0 and 1 light and star 2 stays off.
            int bestStars = GameSaveManager.RetrieveIntValue(GameSaveDataId.tournamentBestStars + tournamentData.index);
            for (int i = 0; i < stars.Length; i++)
            {
                stars[i].SetStarActive(i < bestStars, false);
            }
        }
        SetButtonActive(isUnlocked);
    }

    private void HandleOnClick()
    {
        if (OnTournamentClick != null)
        {
            OnTournamentClick(tournamentData);
        }
    }
}
