/*
 * Builds the two local players from the robot ids set by the robot select state and starts the
 * versus battle straight away. Enter reads the mode option stored on the versus config and gives
 * both players its life value. It creates the augment list only when the mode uses augments.
 * LoadBattle then points the title menu at the local multiplayer menu, logs analytics and calls
 * CreateBattleConfig.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Dalredex;
#pragma warning disable 0219

public class RT2PLocalSelectAugmentListState : RTState
{
	private RTSelectAugmentListUIView selectAugmentListUIView;

	private RUser p1User;
	private RUser p2User;
	/// <summary>
	/// Set by RT2PLocalSelectRobotState before it changes to this state; Enter reads them.
	/// </summary>
	public string p1RobotId;
	public string p2RobotId;

	public RT2PLocalSelectAugmentListState()
	{
	}

	public override void Enter()
	{
        base.Enter();

		MPModeOption modeOption = context.scene.game.versusMatch.versusConfig.modeOption;

		string p1 = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_player_one");
		p1User = CreateUser(p1, p1RobotId, modeOption.life);

		string p2 = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_player_two");
		p2User = CreateUser(p2, p2RobotId, modeOption.life);
	
		if(modeOption.useAugments)
		{
			int nAugmentsPerBattle = modeOption.numAugmentsPerBattle;
			context.scene.game.versusMatch.versusConfig.CreateAugmentList(p1User.Robot, p2User.Robot, nAugmentsPerBattle);
		}
		
		LoadBattle();
	}
    
	private RUser CreateUser(string userName, string robotId, int health)
	{
		CharacterProperties cProperties1 = MonoSingleton<CharacterManager>.Instance.RetrieveCharacter(robotId);
		
		RUser p1User = RUser.CreateUser(userName, robotId, cProperties1, health, AxCoord.zero, 
			                               0, 0, false, 0, -1);

		return p1User;
	}

	private void LoadBattle()
	{
		RTitleMenuState titleMenuState = (RTitleMenuState)context.scene.game.StateMachine.GetState(typeof(RTitleMenuState).Name);
		titleMenuState.startFromMenuId = MenuId.MPLocal;

		SendEventList( context.scene.game.versusMatch.versusConfig );

		CreateBattleConfig(new List<RUser>(){p1User, p2User}, true);
	}

	private void SendEventList( VersusConfig versusConfig )
	{
		// One dictionary serves both events. The first carries life, battle count and win rule,
		// and the second adds the local type to those three.
		Dictionary<string, object> param1 = new Dictionary<string, object>();
		param1.Add(EventParameterId.Life, versusConfig.modeOption.life);
		param1.Add(EventParameterId.NoBattles, versusConfig.modeOption.numBattles);
		param1.Add(EventParameterId.PlayMode, versusConfig.modeOption.winRule);
		AnalyticsEventManager.SendEvent(EventId.StartLocalMP, param1);
		
		param1.Add(EventParameterId.Type, EventParameterValue.TypeLocalMP);
		AnalyticsEventManager.SendEvent(EventId.StartMP, param1);
	}
}
