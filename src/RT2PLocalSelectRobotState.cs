/*
 * Lets two local players each choose a robot for the versus match set up by the mode state. Enter
 * checks DLC and shows the two-panel robot menu for the stored mode option. Ready reads both
 * panels' robot ids and writes them to the versus config, optionally fills test rank data and
 * destroys the menu. It then passes the ids to the augment list state and switches to it. Back
 * returns to the title menu. RequiresSecondController reads the menu's second panel.
 */
using UnityEngine;
using Dalredex;
#pragma warning disable 0219

public class RT2PLocalSelectRobotState : RTState
{
	private MultiplayerSelectRobotUIView multiplayerSelectRobotUIView;
	
	private string p1RobotId;
	private string p2RobotId;

	public RT2PLocalSelectRobotState()
	{
	}

	public override void Enter()
	{
        base.Enter();
		Main.Instance.CheckDLC();
		ShowMultiplayerSelectRobotUI();
	}

	public override void Exit()
	{
		if(multiplayerSelectRobotUIView != null)
		{
			multiplayerSelectRobotUIView.OnBack -= HandleOnMultiplayerSetUpBack;
			multiplayerSelectRobotUIView.OnReady -= HandleOnMultiplayerSetUpReady;
			GameObject.Destroy(multiplayerSelectRobotUIView.gameObject);
			multiplayerSelectRobotUIView = null;
		}
        base.Exit();
    }

	private void ShowMultiplayerSelectRobotUI()
	{
        multiplayerSelectRobotUIView = UIMenu.IntantiateUIMenu<MultiplayerSelectRobotUIView>(
            MonoSingleton<RTAssetDatabase>.Instance.titleUIMenuDatabase.multiplayerSetUpUIPrefab);
        multiplayerSelectRobotUIView.Init(context.scene.game.versusMatch.versusConfig.modeOption, false);

        multiplayerSelectRobotUIView.OnBack += HandleOnMultiplayerSetUpBack;
        multiplayerSelectRobotUIView.OnReady += HandleOnMultiplayerSetUpReady;
	}

	private void HandleOnMultiplayerSetUpBack()
	{
		multiplayerSelectRobotUIView.OnBack -= HandleOnMultiplayerSetUpBack;
		multiplayerSelectRobotUIView.OnReady -= HandleOnMultiplayerSetUpReady;
		
		GameObject.Destroy(multiplayerSelectRobotUIView.gameObject);
		context.stateMachine.ChangeState(typeof( RTTitleMenuState ).Name);
	}
	
	private void HandleOnMultiplayerSetUpReady()
	{
		multiplayerSelectRobotUIView.OnBack -= HandleOnMultiplayerSetUpBack;
		multiplayerSelectRobotUIView.OnReady -= HandleOnMultiplayerSetUpReady;
        
		p1RobotId = multiplayerSelectRobotUIView.p1Panel.CurrentRobotId;
		p2RobotId = multiplayerSelectRobotUIView.p2Panel.CurrentRobotId;
		
		// When no versus match exists yet, one is built from the first active online mode, so the
		// config writes below have a target.
		if(context.scene.game.versusMatch == null)
		{
			string modeId = MPGameModeDatabase.activeGameModesOnline[0].id;
			MPModeOption modeOption = MPModeOption.RetrieveModeOptionByModeId(modeId);
		
			VersusConfig versusConfig = new VersusConfig();
			versusConfig.modeOption = modeOption;
			
			context.scene.game.versusMatch = new VersusMatch();
			context.scene.game.versusMatch.versusConfig = versusConfig;
		}

		context.scene.game.versusMatch.versusConfig.p1RobotId = p1RobotId;
		context.scene.game.versusMatch.versusConfig.p2RobotId = p2RobotId;

		// With this test flag on, player one uses the real rank data and player two gets fixed
		// stars and crown values.
		if( GameConfig.testingOnlineRankFeaturesUsingLocal )
		{
			//Test ranking
			context.scene.game.versusMatch.versusConfig.p1Stars = PersistentMonoSingleton<RankManager>.Instance.Stars;
			context.scene.game.versusMatch.versusConfig.p1CrownID = PersistentMonoSingleton<RankManager>.Instance.CurrentCrownTypeNo;
			context.scene.game.versusMatch.versusConfig.p2Stars = 500;
			context.scene.game.versusMatch.versusConfig.p2CrownID = 2;
		}
		
		GameObject.Destroy(multiplayerSelectRobotUIView.gameObject);

		// The ids go onto the augment list state before ChangeState because its Enter builds the
		// players from them.
		RT2PLocalSelectAugmentListState localSelectAugmentListState = (RT2PLocalSelectAugmentListState)context.stateMachine.GetState(typeof(RT2PLocalSelectAugmentListState).Name);
		localSelectAugmentListState.p1RobotId = p1RobotId;
		localSelectAugmentListState.p2RobotId = p2RobotId;
		// One event is sent per player, each carrying that player's robot id.
		AnalyticsEventManager.SendEvent(EventId.Select2PRobot, EventParameterId.RobotID, p1RobotId);
		AnalyticsEventManager.SendEvent(EventId.Select2PRobot, EventParameterId.RobotID, p2RobotId);
		context.stateMachine.ChangeState(typeof( RT2PLocalSelectAugmentListState ).Name);
	}
	
	/// <summary>
	/// True when player two's panel is driven by a second controller. It reads the menu held in the
	/// view field.
	/// </summary>
	public override bool RequiresSecondController
	{
		get
		{
			return multiplayerSelectRobotUIView.p2Panel.IsControlledBySecondController;
		}
	}
}
