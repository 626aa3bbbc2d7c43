/*
 * Closes a multiplayer match. Enter decides the overall winner, updates rank and multiplayer
 * achievements for ranked play, shows the match-end view and sends analytics. When that view ends,
 * the network is disconnected and the state loads the title menu for local play, moves to
 * RBOnline2PCheckUnlockState for friend battles, or first shows a rank-up view. That view compares
 * the stars held before the rank change with the stars held after it.
 */
using UnityEngine;
using System.Collections.Generic;

public class RBVersusBattleEndState : RBState
{
	public RBVersusBattleEndUIView versusBattleEndUIView;
	public RBRankUpUIView rankUpUIView;

	/// <summary>
	/// Stars held before AddWin or AddLoss; set only on ranked paths and read by ShowRankUpUI.
	/// </summary>
	private int currentNumStars;

	public RBVersusBattleEndState()
	{
	}

	public override void Enter ()
	{
		base.Enter();

		bool hasP1Won;
		bool hasP2Won;

		VersusMatch versusBattle = context.scene.game.versusMatch;

		if (versusBattle.versusConfig.modeOption.winRule == MultiplayerWinRule.Battles)
		{
			// By battles, most wins takes the match; equal wins leave both flags false, which is a
			// tie.
			hasP1Won = versusBattle.p1NumWins > versusBattle.p2NumWins;
			hasP2Won = versusBattle.p2NumWins > versusBattle.p1NumWins;
		}
		else if (versusBattle.p1Cash != versusBattle.p2Cash)
		{
			// By money, higher cash wins; for example, p1Cash 300 and p2Cash 200 gives player one.
			hasP1Won = versusBattle.p1Cash > versusBattle.p2Cash;
			hasP2Won = versusBattle.p2Cash > versusBattle.p1Cash;
		}
		else
		{
			// Equal cash falls back to battle wins.
			hasP1Won = versusBattle.p1NumWins > versusBattle.p2NumWins;
			hasP2Won = versusBattle.p2NumWins > versusBattle.p1NumWins;
		}

		// Ranked only for online matches that aren't friend battles, or for local play when the
		// testing config flag is set.
		if ((PersistentMonoSingleton<Main>.Instance.isOnline && !PersistentMonoSingleton<Main>.Instance.isFriendBattle) || GameConfig.testingOnlineRankFeaturesUsingLocal)
		{
			// With no clear winner hasP1Won is false, so a tie is recorded as a loss for rank.
			UpdateP1Rank(hasP1Won);
			PersistentMonoSingleton<PlatformManager>.Instance.UnlockAchievement(Achievements.TestYourMetal, null);
			PersistentMonoSingleton<PlatformManager>.Instance.UpdateAchievementProgress(Achievements.WhosNext, 1, null);
			PersistentMonoSingleton<PlatformManager>.Instance.UpdateStatValue("MultiplayerBattles", 1, true, null);
		}
		
		versusBattleEndUIView = UIMenu.IntantiateUIMenu<RBVersusBattleEndUIView>(MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase.versusBattleEndUIViewPrefab);
		versusBattleEndUIView.Show(context.scene.game.battleConfig, versusBattle, hasP1Won, hasP2Won);
		versusBattleEndUIView.OnEnd += OnVersusBattleUIEnd;

		SendEventList(versusBattle);
	}

	public override void Exit ()
	{	
		if (versusBattleEndUIView != null)
		{
			versusBattleEndUIView.OnEnd -= OnVersusBattleUIEnd;
		}

		if (rankUpUIView != null)
		{
			rankUpUIView.OnEnd -= OnRankUpUIEnd;
		}
		
		base.Exit ();
	}

	private void UpdateP1Rank(bool hasP1Won)
	{
		currentNumStars = PersistentMonoSingleton<RankManager>.Instance.Stars;
		
		if (hasP1Won)
		{
			PersistentMonoSingleton<RankManager>.Instance.AddWin();
		}
		else
		{
			PersistentMonoSingleton<RankManager>.Instance.AddLoss();
		}
	}
	
	private void SendEventList(VersusMatch versusBattle)
	{
		Dictionary<string, object> eventPropertyList = new Dictionary<string, object>();
		eventPropertyList.Add(EventParameterId.NoBattles, versusBattle.versusConfig.modeOption.numBattles);
		eventPropertyList.Add(EventParameterId.P1BattlesWon, versusBattle.p1NumWins);
		eventPropertyList.Add(EventParameterId.P2BattlesWon, versusBattle.p2NumWins);
		eventPropertyList.Add(EventParameterId.P1Cash, versusBattle.p1Cash);
		eventPropertyList.Add(EventParameterId.P2Cash, versusBattle.p2Cash);

		if (PersistentMonoSingleton<Main>.Instance.isOnline)
		{
			RBRobot p1Robot = (RBRobot)context.scene.model.playerManager.players[0];
			RBOnlineUserController userController = (RBOnlineUserController) p1Robot.Controller;
			
			// Online events are sent only from the host.
			if (userController.IsHost)
			{
				eventPropertyList.Add(EventParameterId.PlayMode, versusBattle.versusConfig.modeOption.winRule.ToString());
				eventPropertyList.Add(EventParameterId.Type, EventParameterValue.TypeOnlineMP);
				AnalyticsEventManager.SendEvent(EventId.EndOnlineMP, eventPropertyList);
				AnalyticsEventManager.SendEvent(EventId.EndMP, eventPropertyList);
			}
		}
		else
		{
			eventPropertyList.Add(EventParameterId.Type, EventParameterValue.TypeLocalMP);
			// EndLocalMP is sent without properties; the Type entry goes only into EndMP.
			AnalyticsEventManager.SendEvent(EventId.EndLocalMP);
			AnalyticsEventManager.SendEvent(EventId.EndMP, eventPropertyList);
		}	
	}

	private void OnVersusBattleUIEnd()
	{
		versusBattleEndUIView.OnEnd -= OnVersusBattleUIEnd;
		// Disconnect is called before branching, for local matches too.
		PersistentMonoSingleton<Main>.Instance.networkManager.Disconnect();

		if (PersistentMonoSingleton<Main>.Instance.isOnline || GameConfig.testingOnlineRankFeaturesUsingLocal)
		{
			if (!PersistentMonoSingleton<Main>.Instance.isFriendBattle)
			{
				ShowRankUpUI();
			}
			else
			{
				context.StateMachine.ChangeState("RBOnline2PCheckUnlockState");
			}
		}
		else
		{
			context.scene.game.LoadScene(GameStateId.TitleMenu);
		}
	}

	private void ShowRankUpUI()
	{
		rankUpUIView = UIMenu.IntantiateUIMenu<RBRankUpUIView>(MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase.rankUpUIVIewPrefab);
		// By now Enter has applied AddWin or AddLoss, so Stars here holds the new value.
		rankUpUIView.Show(currentNumStars, PersistentMonoSingleton<RankManager>.Instance.Stars);
		rankUpUIView.OnEnd += OnRankUpUIEnd;
	}

	private void OnRankUpUIEnd()
	{	
		// Ends the platform's multiplayer round before leaving the state.
		PersistentMonoSingleton<PlatformManager>.Instance.EndMultiplayerRound();
		rankUpUIView.OnEnd -= OnRankUpUIEnd;
		context.StateMachine.ChangeState("RBOnline2PCheckUnlockState");
	}
}
