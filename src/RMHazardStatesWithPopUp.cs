/*
 * Two small map states. RMAcceptOnlineInvitationState uses a yes/no popup to ask whether to follow
 * a received online invitation. Yes loads the title menu, set to open on the multiplayer
 * invitation menu; no resumes at RMPlanMoveState and clears the stored invite.
 * RMAddOrRemoveHazardState turns the Night, Fog or Cloud hazard on or off for the robot whose turn
 * it is, then moves to RMCheckNarrativeOutcomeState.
 */
using UnityEngine;

//============================================
public class RMAcceptOnlineInvitationState : RMState
{
	//============================================
	private YesNoPopUpUIView yesNoPopUpUIView;
	
	//============================================
	public RMAcceptOnlineInvitationState()
	{
		
	}
	
	//============================================
	public override void Enter()
	{
		base.Enter ();
		
		ShowYesNoPopUp ();
	}
	
	//============================================
	private void ShowYesNoPopUp()
	{
		string message = MonoSingleton<LocalizedTextDatabase>.Instance.Get ("rb_receive_invitation_progress_saved").ToUpper ();
		
		yesNoPopUpUIView = GameObject.Instantiate<YesNoPopUpUIView> (MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase.yesNoPopUpUIViewPrefab).GetComponent<YesNoPopUpUIView> ();
		yesNoPopUpUIView.Init();
		yesNoPopUpUIView.Show (message.ToUpper(), HandleOnYesAction, HandleOnNoAction);
	}
	
	//============================================
	private void HandleOnYesAction()
	{
		GameObject.Destroy (yesNoPopUpUIView.gameObject);
		
		RTitleMenuState titleMenuState = (RTitleMenuState)context.scene.game.StateMachine.GetState ("RTitleMenuState");
		// The title state's start menu is set before the scene load, so the value is in place when
		// the title scene starts.
		titleMenuState.startFromMenuId = MenuId.MPInvitation;
		
		context.scene.game.LoadScene (GameStateId.TitleMenu);
	}
	
	//============================================
	private void HandleOnNoAction()
	{
		GameObject.Destroy (yesNoPopUpUIView.gameObject);
		
		context.stateMachine.ChangeState ("RMPlanMoveState");	

		// The invite is cleared after the state change request, on the No path only.
		PersistentMonoSingleton<PlatformManager>.Instance.ClearLastInvite ();
	}
}

//============================================
public class RMAddOrRemoveHazardState : RMState
{
	/// <summary>
	/// Public fields read once on entry; nothing in this class assigns them.
	/// </summary>
	public string hazardId;
	public bool hasToRemove;

	//============================================
	public RMAddOrRemoveHazardState()
	{
		
	}

	//============================================
	public override void Enter()
	{
		Debug.Log ("RMAddOrRemoveHazardState: Enter");
		base.Enter ();


		AddOrRemoveHazard ();
	}

	//============================================
	public override void Exit ()
	{
		Debug.Log ("RMAddOrRemoveHazardState: Exit");
		base.Exit ();
	}

	//============================================
	private void AddOrRemoveHazard()
	{
		if (hazardId == "Night") {
			// The grid methods take an on flag, hence the negation: when hasToRemove is true, the
			// hazard is switched off.
			context.scene.model.grid.model.UpdateHasNight(context.scene.model.CurrentTurnRobot.controller, !hasToRemove);
		} else if (hazardId == "Fog") {
			context.scene.model.grid.model.UpdateHasFog(context.scene.model.CurrentTurnRobot.controller, !hasToRemove);
		} else if (hazardId == "Cloud") {
			context.scene.model.grid.model.UpdateHasAcidCloud(context.scene.model.CurrentTurnRobot.controller, !hasToRemove);
		}

		// Any other hazardId changes nothing, but the state still moves on.
		context.stateMachine.ChangeState ("RMCheckNarrativeOutcomeState");
	}
}
