/*
 * Two states play the tournament dialogue shown before and after an arena. RMDialogueIntroState
 * waits 1.5 seconds and checks once for Intro dialogue of the current tournament. If there is
 * some, it shows the dialogue panel with the alive non-AI robots; otherwise it moves on. On the
 * last tournament it goes to RMIntroPopUpState with a localized message, and otherwise to
 * RMArenaIntroState. RMDialogueOutroState does the same check for Outro dialogue right on entry
 * and always continues to RMCheckWinUnlockState. In both states, the panel's OnEnd event destroys
 * the panel and triggers the next state.
 */
using System.Collections.Generic;
using UnityEngine;

//============================================
public class RMDialogueIntroState : RMState
{
	private const float waitTime	= 1.5f;

	private bool hasChecked;
	private RMArenaDialogueUIView arenaDialogueUIView;

	//============================================
	public RMDialogueIntroState()
	{

	}

	//============================================
	public override void Enter ()
	{
		base.Enter ();

		// Cleared on every entry, so the delayed check runs once per visit rather than once per
		// object lifetime.
		hasChecked = false;

		context.scene.view.sceneUIView.SetMenuActive (false);
		context.scene.view.sceneUIView.SetPauseActive (false);
	}

	//============================================
	public override void Exit()
	{
		if (arenaDialogueUIView != null) 
		{
			arenaDialogueUIView.OnEnd -= OnDialogueUIEnd;
		}

		base.Exit ();

		context.scene.view.sceneUIView.SetMenuActive (true);
	}

	//============================================
	public override void Reason ()
	{
		// hasChecked keeps the check to a single run, since Reason can keep being called while the
		// dialogue panel is open.
		if (elapsedTimeInState > waitTime && !hasChecked) {
			hasChecked = true;

			CheckHasToShowDialogue ();
		}

		base.Reason ();
	}


	//============================================
	private void CheckHasToShowDialogue()
	{
		string tournamentId = PersistentMonoSingleton<Main>.Instance.currentTournament.tournamentData.id;
		// Only the presence of data is tested here; the dialogue lines themselves are fetched
		// later in ShowDialogueUI.
		bool hasDialogue = TournamentDialogueDatabase.HasTournamentDialogueData (TournamentDialogueType.Intro, tournamentId);

		if (hasDialogue) {
			ShowDialogueUI (tournamentId);
		} else {
			ChangeToNextState ();
		}
	}
		
	//============================================
	private void ShowDialogueUI( string tournamentId)
	{
		List<RMRobot> robotList = context.scene.model.AliveNonAIRobots ();
		List<TournamentDialogueData> dialogueDataList = TournamentDialogueDatabase.RetrieveTournamentDialogueData (TournamentDialogueType.Intro, tournamentId);

		arenaDialogueUIView = UIMenu.IntantiateUIMenu<RMArenaDialogueUIView> (MonoSingleton<RMAssetDatabase>.Instance.mapPanelDatabase.arenaDialogueUIViewPrefab);
		arenaDialogueUIView.Show (robotList, dialogueDataList);
		arenaDialogueUIView.OnEnd += OnDialogueUIEnd;
	}

	//============================================
	private void OnDialogueUIEnd()
	{
		arenaDialogueUIView.OnEnd -= OnDialogueUIEnd;
		GameObject.Destroy (arenaDialogueUIView.gameObject);

		ChangeToNextState ();
	}

	//============================================
	private void ChangeToNextState()
	{
		if (PersistentMonoSingleton<Main>.Instance.currentTournament.tournamentData.IsLast) 
		{
			// The message is stored on the target state object before the switch, so it is already
			// set when that state is entered.
			RMIntroPopUpState introPopupState = (RMIntroPopUpState)context.scene.model.stateMachine.GetState ("RMIntroPopUpState");
			introPopupState.message = MonoSingleton<LocalizedTextDatabase>.Instance.Get ("rb_defeat_kernel").ToUpper();
			context.scene.model.stateMachine.ChangeState ("RMIntroPopUpState");
		} 
		else 
		{
			context.stateMachine.ChangeState ("RMArenaIntroState");
		}
	}
}

//============================================
public class RMDialogueOutroState : RMState
{
	/// <summary>
	/// Holds the panel only when dialogue exists and stays null otherwise, which is why Exit checks
	/// it.
	/// </summary>
	private RMArenaDialogueUIView arenaDialogueUIView;
	
	//============================================
	public RMDialogueOutroState()
	{

	}

	//============================================
	public override void Enter()
	{
		base.Enter ();

		context.scene.view.sceneUIView.SetMenuActive (false);

		string tournamentId = PersistentMonoSingleton<Main>.Instance.currentTournament.tournamentData.id;
		bool hasDialogue = TournamentDialogueDatabase.HasTournamentDialogueData (TournamentDialogueType.Outro, tournamentId);

		if (hasDialogue) {
			ShowDialogueUI (tournamentId);
		} else {
			// Called from inside Enter, so with no Outro dialogue the state switches away before
			// Enter returns.
			ChangeToNextState ();
		}
	}

	//============================================
	public override void Exit()
	{
		if (arenaDialogueUIView != null) 
		{
			arenaDialogueUIView.OnEnd -= OnDialogueUIEnd;
		}
		
		base.Exit ();

		context.scene.view.sceneUIView.SetMenuActive (true);
	}
		
	//============================================
	private void ShowDialogueUI( string tournamentId)
	{
		List<RMRobot> robotList = context.scene.model.AliveNonAIRobots ();
		List<TournamentDialogueData> dialogueDataList = TournamentDialogueDatabase.RetrieveTournamentDialogueData (TournamentDialogueType.Outro, tournamentId);
		
		arenaDialogueUIView = UIMenu.IntantiateUIMenu<RMArenaDialogueUIView> (MonoSingleton<RMAssetDatabase>.Instance.mapPanelDatabase.arenaDialogueUIViewPrefab);
		arenaDialogueUIView.Show (robotList, dialogueDataList);
		arenaDialogueUIView.OnEnd += OnDialogueUIEnd;
	}
	
	//============================================
	private void OnDialogueUIEnd()
	{
		arenaDialogueUIView.OnEnd -= OnDialogueUIEnd;
		GameObject.Destroy (arenaDialogueUIView.gameObject);
		
		ChangeToNextState ();
	}
	
	//============================================
	private void ChangeToNextState()
	{
		context.stateMachine.ChangeState ("RMCheckWinUnlockState");
	}
}
