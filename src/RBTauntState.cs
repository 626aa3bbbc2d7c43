/// <summary>
/// Shows the taunt picker for the robot whose turn it is. Enter hides the cursor and tutorial
/// pop-up and converts that robot's slot position to screen space through the battle camera for the
/// picker's Init. It also routes UI input to the active player's device and hooks the picker's end
/// and cancel events. Choosing a taunt makes the robot speak it, passing whether it was the
/// Challenge type; cancelling skips that. Both paths unhook the events and destroy the picker, then
/// restore the cursor and tutorial pop-up and return to RBPlayState. Exit unhooks the events again
/// without destroying anything.
/// </summary>
public class RBTauntState : RBState
{
	private RBTauntUIView tauntUIView;

	public RBTauntState() : base() { }

	public override void Enter()
	{
		context.scene.controller.cursor.SetActive(false);
		context.scene.view.view.uiPanels.tutorialPopUpView.gameObject.SetActive(false);

        RBRobotSlotView robotSlotView = context.scene.view.view.battlefield.RetrieveRobotSlotViewByRobotModel(context.scene.model.CurrentTurnRobot);
        UnityEngine.Camera battleCamera = context.scene.view.view.camerasManager.battleCamera;
        UnityEngine.Vector3 tauntUIPosition = ScreenDimension.WorldToScreenPosition(battleCamera, robotSlotView.transform.position);

        // Input
        PersistentMonoSingleton<UIInputManager>.Instance.InputModule.Device = context.playerManager.ActivePlayer.inputController.RetrieveInputDevice();

        this.tauntUIView = UIMenu.IntantiateUIMenu<RBTauntUIView>(MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase.tauntUIView);
        this.tauntUIView.Init(tauntUIPosition);

		this.tauntUIView.OnEnd += HandleOnTauntUIEnd;
		this.tauntUIView.OnCancel += HandleOnTauntUICancel;

		base.Enter();
	}

	public override void Exit()
	{
		this.tauntUIView.OnEnd -= HandleOnTauntUIEnd;
		this.tauntUIView.OnCancel -= HandleOnTauntUICancel;
		base.Exit();
	}

	void HandleOnTauntUIEnd(TauntType tauntType)
	{
        UnityEngine.Debug.Log("HandleOnTauntUIEnd");

		this.tauntUIView.OnEnd -= HandleOnTauntUIEnd;
		this.tauntUIView.OnCancel -= HandleOnTauntUICancel;
		UnityEngine.Object.Destroy(this.tauntUIView.gameObject);

        context.scene.model.CurrentTurnRobot.Controller.SpeakTaunt(tauntType == TauntType.Challenge);
		ChangeToPlayState();
	}

	void HandleOnTauntUICancel()
	{
        UnityEngine.Debug.Log("HandleOnTauntUICancel");

		this.tauntUIView.OnEnd -= HandleOnTauntUIEnd;
		this.tauntUIView.OnCancel -= HandleOnTauntUICancel;
		UnityEngine.Object.Destroy(this.tauntUIView.gameObject);
		ChangeToPlayState();
	}

	private void ChangeToPlayState()
	{
		context.scene.controller.cursor.SetActive(true);
		context.scene.view.view.uiPanels.tutorialPopUpView.gameObject.SetActive(true);
		context.StateMachine.ChangeState("RBPlayState");
	}
}
