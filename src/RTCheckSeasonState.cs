/*
 * Decides whether a new ranked season has begun before online matchmaking. A coroutine on the
 * shared MonoBehaviourProxy shows a cancelable "checking" pop-up, fetches the server date and then
 * a season list. It walks that list, comparing each season's end date with the server date and its
 * id with the saved season id. A season change records the new id in RankManager and shows the
 * season-end view first, unless no season was saved. Otherwise the state moves on to online
 * opponent search. A network or parse failure shows an OK pop-up that returns to the title menu.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;
using System.Globalization;

public class RTCheckSeasonState : RTState
{
    RBOnlineNewSeasonUIView newSeasonUIView;
    OKPopUpUIView checkSeasonPopUpUIView;
    OKPopUpUIView okPopUpUIView;
    /// <summary>
    /// Set when the checking pop-up's button is pressed; the coroutine skips the season comparison
    /// and the state change while it is true.
    /// </summary>
    bool hasCanceled;
    readonly string seasonURL = "http://cdn.seasonserver.example/Seasons.txt";
    readonly string getDateURL = "http://time.seasonserver.example/scripts/GetTime.php";

    public RTCheckSeasonState()
    {
    
    }

    // The state machine automatically calls this upon entering the state.
    public override void Enter()
    {
        base.Enter();

        // The state is not a MonoBehaviour, so the coroutine runs on the proxy singleton. The
        // cancel handler stops it there with StopAllCoroutines, which stops every coroutine
        // running on that proxy.
        MonoSingleton<MonoBehaviourProxy>.Instance.StartCoroutine(CheckSeason());
    }

    // The state machine automatically calls this upon exiting the state.
    public override void Exit()
    {
        if (checkSeasonPopUpUIView != null)
        {
            checkSeasonPopUpUIView.okButton.OnClick -= HandleOnCheckSeasonCancelButtonClick;
            UnityEngine.Object.Destroy(checkSeasonPopUpUIView.gameObject);
        }

        if(okPopUpUIView != null)
        {
            UnityEngine.Object.Destroy(okPopUpUIView.gameObject);
        }    
    }

    IEnumerator CheckSeason()
    {
        hasCanceled = false;


        ShowCheckSeasonPopUp();

        Debug.Log("CURRENT SEASON: " + PersistentMonoSingleton<RankManager>.Instance.SeasonId);

        // The server date is fetched first; an empty reply is treated as being offline, and the
        // check ends with the warning pop-up.
        WWW dateWWW = new WWW(getDateURL);
        yield return dateWWW;




        string currentStringDate = dateWWW.text;
        if(StringX.IsNullOrEmpty(currentStringDate))
        {
            ShowWarningPopUp(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_multiplayer_online"));
            yield break;
        }

        WWW timeoutWWW = new WWW(seasonURL);

        yield return timeoutWWW;

        string seasons = timeoutWWW.text;

        if (StringX.IsNullOrEmpty(seasons))
        {
            ShowWarningPopUp(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_multiplayer_online"));
            yield break;
        }

        bool hasToUpdateSeason = false;
        // Each line is read as a season id and an end date in dd/MM/yyyy, separated by a space.
        // Lines with fewer than two tokens, such as an empty trailing line, are skipped below.
        string[] seasonLines = seasons.Split('\n');

        DateTime currentDate = DateTime.Now;
        // TryParseExact overwrites the DateTime.Now value, so only the server date is compared. A
        // reply that is not in dd/MM/yyyy is reported as a server problem.
        if(!DateTime.TryParseExact(currentStringDate, "dd/MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out currentDate))
        {
            ShowWarningPopUp(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_server_problem"));
            yield break;
        }


        if (!hasCanceled)
        {

            HideCheckSeasonPopUp();

            // The list is scanned in order and stops at the first decisive line. A season whose
            // end date is before the server date and whose id differs from the saved one triggers
            // an update. Reaching the saved season's own line stops the scan with no change. With
            // saved id A, the lines "A", "B" stop at A. The lines "B", "A", where B's end date has
            // passed, update to B.
            for (int s = 0; s < seasonLines.Length; s++)
            {
                string[] seasonTokens = seasonLines[s].Trim().Split(' ');
                if (seasonTokens.Length < 2)
                {
                    continue;
                }
                string seasonId = seasonTokens[0];
                string endSeasonDateString = seasonTokens[1];

                // End dates must also be in dd/MM/yyyy; ParseExact throws on any other format.
                DateTime otaTime = DateTime.ParseExact(endSeasonDateString, "dd/MM/yyyy", CultureInfo.InvariantCulture);

                Debug.Log(currentStringDate + " - " + endSeasonDateString);
                Debug.Log(currentDate + " - " + otaTime + " - " + seasonId + " - " + PersistentMonoSingleton<RankManager>.Instance.SeasonId);

                if (currentDate > otaTime && seasonId != PersistentMonoSingleton<RankManager>.Instance.SeasonId)
                {
                    hasToUpdateSeason = true;
                    UpdateSeason(seasonId, endSeasonDateString);
                    break;
                }
                else if (seasonId == PersistentMonoSingleton<RankManager>.Instance.SeasonId)
                {
                    break;
                }
            }

            // Without an update the state moves on here. With one, UpdateSeason or the season-end
            // view's callback performs the transition.
            if (!hasToUpdateSeason)
            {
                ChangeToNextState();
            }
        }
    }

    void UpdateSeason(string seasonId, string seasonDate)
    {
        // A saved id of "none" means the player had no previous season: the season-end view is
        // skipped and the state moves on at once. Otherwise the view shows the end date and the
        // rank reached, and the transition waits for its callback.
        string savedSeasonId = PersistentMonoSingleton<RankManager>.Instance.SeasonId;
        if (seasonId != savedSeasonId)
        {
            if (savedSeasonId != "none")
            {
                int seasonEndRank = PersistentMonoSingleton<RankManager>.Instance.Rank;
                int newSeasonStarReward = RankManager.RetrieveNewSeasonStarReward(seasonEndRank);

                ShowSeasonEndPopUp(seasonDate, seasonEndRank);
            }
            else
            {
                ChangeToNextState();
            }

            // The new season id is stored in both branches, right after the view is shown or the
            // state change is requested.
            PersistentMonoSingleton<RankManager>.Instance.UpdateSeason(seasonId);
        }
    }

    void ShowSeasonEndPopUp(string seasonDate, int currentRank)
    {
        newSeasonUIView = GameObject.Instantiate(MonoSingleton<RTAssetDatabase>.Instance.titleUIMenuDatabase.onlineNewSeasonUIViewPrefab).GetComponent<RBOnlineNewSeasonUIView>();
        newSeasonUIView.Show(seasonDate, currentRank, HandleOnSeasonUIEnd);
    }

    void ShowWarningPopUp(string message)
    {
        // The checking pop-up is removed first, so only the warning remains on screen.
        HideCheckSeasonPopUp();

        okPopUpUIView = GameObject.Instantiate(MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase.okPopUpUIViewPrefab).GetComponent<OKPopUpUIView>();
        okPopUpUIView.Init(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_ok").ToUpper());
        okPopUpUIView.Show(message.ToUpper(), HandleOnPopUpCancel);
    }

    /// <summary>
    /// The checking pop-up reuses the OK prefab with a cancel label. Its button reaches two
    /// handlers: the Show callback returns to the title menu, and the extra OnClick handler marks
    /// the check canceled and stops the coroutine.
    /// </summary>
    void ShowCheckSeasonPopUp()
    {
        string message = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_check_current_season");

        checkSeasonPopUpUIView = GameObject.Instantiate(MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase.okPopUpUIViewPrefab).GetComponent<OKPopUpUIView>();
        checkSeasonPopUpUIView.Init(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_cancel").ToUpper());
        checkSeasonPopUpUIView.Show(message.ToUpper(), HandleOnCheckSeasonPopUpDone);
        checkSeasonPopUpUIView.okButton.OnClick += HandleOnCheckSeasonCancelButtonClick;

    }

    void HideCheckSeasonPopUp()
    {
        // The cancel handler is unhooked before the view is destroyed, so it no longer reaches
        // this state.
        if (checkSeasonPopUpUIView != null)
        {
            checkSeasonPopUpUIView.okButton.OnClick -= HandleOnCheckSeasonCancelButtonClick;
            UnityEngine.Object.Destroy(checkSeasonPopUpUIView.gameObject);
        }
    }

    /// <summary>
    /// Every warning path ends here: the pop-up is destroyed and control returns to the title menu.
    /// </summary>
    void HandleOnPopUpCancel()
    {
        UnityEngine.Object.Destroy(okPopUpUIView.gameObject);
        context.stateMachine.ChangeState("RTTitleMenuState");
    }

    void HandleOnCheckSeasonCancelButtonClick()
    {
        checkSeasonPopUpUIView.okButton.OnClick -= HandleOnCheckSeasonCancelButtonClick;
        hasCanceled = true;

        MonoSingleton<MonoBehaviourProxy>.Instance.StopAllCoroutines();
    }

    void HandleOnCheckSeasonPopUpDone()
    {
        HideCheckSeasonPopUp();
        context.stateMachine.ChangeState("RTTitleMenuState");
    }

    void HandleOnSeasonUIEnd()
    {
        UnityEngine.Object.Destroy(newSeasonUIView.gameObject);

        ChangeToNextState();
    }

    /// <summary>
    /// This is the single exit for a completed check, whether no season changed or the season-end
    /// view was closed.
    /// </summary>
    void ChangeToNextState()
    {
        context.stateMachine.ChangeState("RT2POnlineFindOpponentState");
    }
}
