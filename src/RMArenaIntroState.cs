/*
 * Runs the opening step of an arena. On entry it refills the energy of every non-AI robot, raises
 * the saved tournament and arena counters, reports the start to analytics and hides the scene
 * menu. Reason waits a quarter second. On a tournament's first arena it then shows the intro panel
 * once and moves to RMIntroState when that panel reports done; on any other arena it moves on
 * directly. Exit drops the panel subscription and shows the menu again.
 */
using System.Collections.Generic;
using UnityEngine;

//============================================
public class RMArenaIntroState : RMState
{
	/// <summary>
	/// Delay in seconds that elapsedTimeInState must exceed before Reason either shows the intro
	/// panel or leaves the state.
	/// </summary>
	private const float waitTime = 0.25f;

	private bool hasToShowTournamentUI;
	/// <summary>
	/// Set when the panel is opened, so later Reason calls during the same visit do not create a
	/// second panel.
	/// </summary>
	private bool hasShownTournamentUI;
	
	private RMArenaIntroUIView arenaIntroUIView;
	
	//============================================
	public RMArenaIntroState()
	{
		
	}
	
	//============================================
	public override void Enter ()
	{
		base.Enter ();

		foreach (RMRobot robot in context.scene.model.nonAIRobotList) {
			robot.model.ResetEnergy ();
		}

		// The tournament counter grows only on a tournament's first arena, while the arena counter
		// below grows on every entry.
		if (PersistentMonoSingleton<Main>.Instance.currentTournament.IsCurrentArenaFirst) 
		{
			int tournamentCount = GameSaveManager.RetrieveIntValue (GameSaveDataId.tournamentCount);
			GameSaveManager.StoreIntValue (GameSaveDataId.tournamentCount, tournamentCount + 1);
		}

		
		int arenaCount = GameSaveManager.RetrieveIntValue (GameSaveDataId.arenaCount);
		GameSaveManager.StoreIntValue (GameSaveDataId.arenaCount, arenaCount + 1);


		// Runs after both increments, so the reported counts include this arena: a stored arena
		// count of 4 is written as 5 and sent as 5.
		SendEventList ();

		context.scene.view.sceneUIView.SetMenuActive (false);
	}
	
	//============================================
	public override void Exit()
	{
		if (arenaIntroUIView != null) 
		{
			arenaIntroUIView.OnDone -= OnArenaIntroUIDone;
		}

		base.Exit ();

		context.scene.view.sceneUIView.SetMenuActive (true);
	}

	//============================================
	private void SendEventList()
	{
		int tournamentCount = GameSaveManager.RetrieveIntValue (GameSaveDataId.tournamentCount);
		int arenaCount = GameSaveManager.RetrieveIntValue (GameSaveDataId.arenaCount);

		string tournamentIndex = "T" + PersistentMonoSingleton<Main>.Instance.currentTournament.tournamentData.index.ToString(); 
		string arenaIndex = tournamentIndex + "_A" + PersistentMonoSingleton<Main>.Instance.currentTournament.currentArenaIndex;

		// Cash is taken from the first non-AI robot's user.
		int cash = context.scene.model.nonAIRobotList [0].model.user.Robot.Money;

		Dictionary<string, object> arenaPropertyList = new Dictionary<string, object>();
		arenaPropertyList.Add(EventParameterId.TournamentIndex, tournamentIndex);
		arenaPropertyList.Add(EventParameterId.ArenaIndex, arenaIndex);
		arenaPropertyList.Add(EventParameterId.ArenaCount, arenaCount);
		arenaPropertyList.Add(EventParameterId.Cash, cash);

		if (PersistentMonoSingleton<Main>.Instance.currentTournament.IsCurrentArenaFirst) 
		{
			AnalyticsEventManager.SendEvent (EventId.StartTournament, EventParameterId.TournamentIndex, tournamentIndex, EventParameterId.TournamentCount, tournamentCount);
		}

		AnalyticsEventManager.SendEvent (EventId.StartArena, arenaPropertyList);
	}
	
	//============================================
	public override void Reason ()
	{
		if (elapsedTimeInState > waitTime) 
		{
			if (PersistentMonoSingleton<Main>.Instance.currentTournament.IsCurrentArenaFirst) 
			{
				if (!hasShownTournamentUI) {
					hasShownTournamentUI = true;
					ShowArenaIntroUI ();
				}
			}
			else 
			{
				context.stateMachine.ChangeState ("RMIntroState");
			}
		}
		
		base.Reason ();
	}

	//============================================
	private void ShowArenaIntroUI()
	{
		arenaIntroUIView = UIMenu.IntantiateUIMenu<RMArenaIntroUIView> (MonoSingleton<RMAssetDatabase>.Instance.mapPanelDatabase.arenaIntroUIViewPrefab);
		arenaIntroUIView.Show (context.grid.model.mapProperties, 1);
		arenaIntroUIView.OnDone += OnArenaIntroUIDone;
	}

	//============================================
	private void OnArenaIntroUIDone()
	{
		// Unsubscribed before the panel is destroyed. The repeat removal in Exit then has no
		// effect, since removing an absent handler from a C# event does nothing.
		arenaIntroUIView.OnDone -= OnArenaIntroUIDone;
		GameObject.Destroy (arenaIntroUIView.gameObject);

		context.stateMachine.ChangeState ("RMIntroState");
	}
}
