/*
 * Handles losing an arena. On entry it deletes the saved map and battle state and opens the lose
 * panel for the current tournament, listing the dead non-AI robots. It then sends four analytics
 * events, hides the scene menu and resets the saved arena wins. On the Deadly difficulty with at
 * most one non-AI robot, it also creates robot data for that robot's id. Control leaves only when
 * the lose panel's main menu button fires, which moves to RMCheckLoseUnlockState.
 */
using System.Collections.Generic;
using UnityEngine;

//============================================
public class RMArenaLoseState : RMState
{
	private MapLoseUIView mapLoseUIView;

	//============================================
	public RMArenaLoseState()
	{
		
	}

	//============================================
	public override void Enter()
	{
        MapGameStateDataManager.DeleteGameStateData();
        BattleGameStateDataManager.DeleteGameStateData();

		Debug.Log ("RMArenaLoseState Enter");
		base.Enter ();
		
		// The panel is created and subscribed before the analytics and save calls, so its button
		// handler is in place for the rest of Enter.
		mapLoseUIView = UIMenu.IntantiateUIMenu<MapLoseUIView>(MonoSingleton<RMAssetDatabase>.Instance.mapPanelDatabase.mapLoseUIViewPrefab);
		mapLoseUIView.Show (PersistentMonoSingleton<Main>.Instance.currentTournament.tournamentData, context.scene.model.DeadNonAIRobots());	
		mapLoseUIView.OnMainMenu += OnMainMenuButtonClick;

		SendEventList ();


		context.scene.view.sceneUIView.SetMenuActive (false);
		GameSaveManager.ResetArenaWins ();

		// Both conditions must hold, so a team of two non-AI robots never enters this branch on
		// any difficulty.
		if (context.nonAIRobotList.Count <= 1 && PersistentMonoSingleton<Main>.Instance.GetDifficultyLevel () == Main.DifficultyLevel.Deadly) 
		{
			string robotID = context.nonAIRobotList [0].model.user.Robot.Character.robotId;
			RobotDataManager.CreateRobotData (robotID);
		}

	}
	
	//============================================
	public override void Exit()
	{
		Debug.Log ("RMArenaLoseState Exit");
		base.Exit ();
	}

	//============================================
	private void SendEventList()
	{
		// The counters are only read here, so they report the values last stored, such as those
		// written by RMArenaIntroState when the arena began.
		int tournamentCount = GameSaveManager.RetrieveIntValue (GameSaveDataId.tournamentCount);
		int arenaCount = GameSaveManager.RetrieveIntValue (GameSaveDataId.arenaCount);
		
		string tournamentIndex = "T" + PersistentMonoSingleton<Main>.Instance.currentTournament.tournamentData.index.ToString(); 
		string arenaIndex = tournamentIndex + "_A" + PersistentMonoSingleton<Main>.Instance.currentTournament.currentArenaIndex;
		
		int cash = context.scene.model.nonAIRobotList [0].model.user.Robot.Money;
		
		Dictionary<string, object> tournamentPropertyList = new Dictionary<string, object>();
		Dictionary<string, object> arenaPropertyList = new Dictionary<string, object>();
		Dictionary<string, object> endArenaPropertyList = new Dictionary<string, object>();
		
		tournamentPropertyList.Add(EventParameterId.TournamentIndex, tournamentIndex);
		tournamentPropertyList.Add(EventParameterId.TournamentCount, tournamentCount);
		tournamentPropertyList.Add(EventParameterId.Cash, cash);
		tournamentPropertyList.Add(EventParameterId.Outcome, "Lose");
		
		arenaPropertyList.Add(EventParameterId.TournamentIndex, tournamentIndex);
		arenaPropertyList.Add(EventParameterId.ArenaIndex, arenaIndex);
		arenaPropertyList.Add(EventParameterId.ArenaCount, arenaCount);
		arenaPropertyList.Add(EventParameterId.Cash, cash);
		
		endArenaPropertyList.Add(EventParameterId.TournamentIndex, tournamentIndex);
		endArenaPropertyList.Add(EventParameterId.ArenaIndex, arenaIndex);
		endArenaPropertyList.Add(EventParameterId.ArenaCount, arenaCount);
		endArenaPropertyList.Add(EventParameterId.Cash, cash);
		endArenaPropertyList.Add(EventParameterId.Outcome, "Lose");
		
		// LoseTournament takes its parameters as inline key/value pairs, while the other three
		// events take the dictionaries built above. EndTournament and EndArena both carry the
		// Outcome "Lose", and LoseArena carries none.
		AnalyticsEventManager.SendEvent (EventId.LoseTournament, EventParameterId.TournamentIndex, tournamentIndex, EventParameterId.TournamentCount, tournamentCount, EventParameterId.Cash, cash);
		
		AnalyticsEventManager.SendEvent (EventId.LoseArena, arenaPropertyList);
		AnalyticsEventManager.SendEvent (EventId.EndTournament, tournamentPropertyList);
		AnalyticsEventManager.SendEvent (EventId.EndArena, endArenaPropertyList);
	}

	//============================================
	private void OnMainMenuButtonClick()
	{
		// Unsubscribed before the state change, so a second click cannot request the transition
		// again.
		mapLoseUIView.OnMainMenu -= OnMainMenuButtonClick;

		context.stateMachine.ChangeState ("RMCheckLoseUnlockState");
	}
}
