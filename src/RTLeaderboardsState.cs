/*
 * Shows the leaderboard view and asks PlatformManager for the Stars leaderboard. The scores arrive
 * later through an event and are pushed into the view. The view's end event destroys it and
 * returns to the title menu.
 */
using UnityEngine;
using System.Collections.Generic;

public class RTLeaderboardsState : RTState
{
    RTLeaderboardUIView leaderboardUIView;

    public RTLeaderboardsState()
    {

    }

    // The state machine automatically calls this upon entering the state.
    public override void Enter()
    {
        base.Enter();
        leaderboardUIView = UIMenu.IntantiateUIMenu<RTLeaderboardUIView>(MonoSingleton <RTAssetDatabase>.Instance.titleUIMenuDatabase.leaderboardUIPrefab);
        leaderboardUIView.Show();
        leaderboardUIView.OnEnd += HandleOnLeaderboardUIEnd;
        // The handler is subscribed before the request, so a result delivered even during
        // RetrieveLeaderboardScoreList reaches the view. Exit removes it so later downloads are
        // ignored.
        PersistentMonoSingleton<PlatformManager>.Instance.OnLeaderboardScoresDownloaded += HandleOnLeaderboardScoresDownloaded;
        PersistentMonoSingleton<PlatformManager>.Instance.RetrieveLeaderboardScoreList(Leaderboards.Stars);
    }

    // The state machine automatically calls this upon exiting the state.
    public override void Exit()
    {       
        base.Exit();

        // Exit also covers leaving by another route; clearing the field keeps the download handler
        // and a second cleanup from using the destroyed view.
        if (leaderboardUIView != null)
        {
            Object.Destroy(leaderboardUIView.gameObject);
            leaderboardUIView = null;
        }

        PersistentMonoSingleton<PlatformManager>.Instance.OnLeaderboardScoresDownloaded -= HandleOnLeaderboardScoresDownloaded;
    }


    void HandleOnLeaderboardScoresDownloaded(int myIndex, List<LeaderboardItemData> itemDataList)
    {
        leaderboardUIView.UpdateData(myIndex, itemDataList);
    }

    void HandleOnLeaderboardUIEnd()
    {
        Object.Destroy(leaderboardUIView.gameObject);
        leaderboardUIView = null;
        context.stateMachine.ChangeState("RTTitleMenuState");
    }

}
