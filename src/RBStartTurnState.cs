/*
 * Begins a turn. It starts the turn in the current round, updates slot visibility for the current
 * and next owners, shows a turn overlay with the owner's name, resets turn locks on both robots
 * and shows the dock before the robot's turn starts. It also routes gamepad input to the current
 * robot's device, both now and whenever the input method changes while the state is active. After
 * one second it switches to the play state, announces the turn start and draws the owner's turn
 * action card.
 */
using UnityEngine;
using System.Collections;

public class RBStartTurnState : RBState
{
	private RBRobot nextTurnRobot;
    private RBRobot currentTurnRobot;

    private TurnOverlayMenuUIView turnOverlayMenuUIView;

    public override void Init()
    {
        // The overlay is created once in Init and reused for every turn. OnTurnOverlayEnd only
        // deactivates it.
        turnOverlayMenuUIView = Object.Instantiate(MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase.turnOverlayMenuUIView).GetComponent<TurnOverlayMenuUIView>();
        turnOverlayMenuUIView.Init();
	}

    public override void Enter()
    {
        Debug.Log("Enter RBStartTurnState");
        context.scene.controller.cursor.SetActive(false);
        // The new turn must start before the owners are read, so both fields refer to this turn.
        context.turnManager.currentRound.StartNewTurn();
		nextTurnRobot = (RBRobot)context.turnManager.currentRound.NextTurnOwner;
        currentTurnRobot = (RBRobot)context.turnManager.currentRound.CurrentTurnOwner;
        RBSlotManager.UpdateVisibility(currentTurnRobot, nextTurnRobot);

        string message = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_playerTurn");
        message = message.Replace("#robotName", currentTurnRobot.robot.RobotName);
        // Removing before adding keeps a single subscription even though Enter runs every turn;
        // the same pattern is used for the input event below.
        turnOverlayMenuUIView.OnEnd -= OnTurnOverlayEnd;
        turnOverlayMenuUIView.OnEnd += OnTurnOverlayEnd;
        turnOverlayMenuUIView.ShowUserMessage(message, currentTurnRobot.Controller.user.Name);

        currentTurnRobot.CheckHasToSpeak();

        nextTurnRobot.ResetCircuitSlotTurnLockState();
        currentTurnRobot.ResetCircuitSlotTurnLockState();
        MonoSingleton<MonoBehaviourProxy>.Instance.StartCoroutine(ShowDockAnimation(currentTurnRobot));

        // Applied once straight away so a gamepad already in use is routed to this robot without
        // waiting for a change event.
        HandleOnInputMethodChange(PersistentMonoSingleton<UIInputManager>.Instance.currentInputMode);

        PersistentMonoSingleton<UIInputManager>.Instance.OnInputMethodChange -= HandleOnInputMethodChange;
        PersistentMonoSingleton<UIInputManager>.Instance.OnInputMethodChange += HandleOnInputMethodChange;
        
        base.Enter();
    }

    public override void Exit()
    {
        PersistentMonoSingleton<UIInputManager>.Instance.OnInputMethodChange -= HandleOnInputMethodChange;
        base.Exit();
    }

    private void HandleOnInputMethodChange(InputMode inputMode)
    {
        // Acts only in gamepad mode and only for a robot that has an input controller; any other
        // case leaves input routing unchanged.
        if(inputMode == InputMode.Gamepad && currentTurnRobot != null && currentTurnRobot.inputController != null)
        {
            PersistentMonoSingleton<UIInputManager>.Instance.InputModule.Device = currentTurnRobot.inputController.RetrieveInputDevice();
            PersistentMonoSingleton<UIInputManager>.Instance.inputController.SetInputIndex(currentTurnRobot.inputController.GetInputIndex());
        }
    }

    private void OnTurnOverlayEnd()
    {
        turnOverlayMenuUIView.OnEnd -= OnTurnOverlayEnd;
        turnOverlayMenuUIView.gameObject.SetActive(false);
    }

    private IEnumerator ShowDockAnimation(RBRobot robot)
    {
        context.scene.view.view.dock.Show();
        yield return new WaitForSeconds(0.5f);

        // The robot's turn starts half a second after the dock is shown.
        robot.StartRobotTurn();
    }

	public override void Reason()
	{
        // The play state follows after one second, whether or not the overlay has ended.
        if (elapsedTimeInState > 1)
        {
            LoadPlayState();
        }
		base.Reason();
	}

    private void LoadPlayState()
    {
        // ChangeState is called before the turn-start dispatch and the card draw, which use the
        // round index and robot read here.
        context.StateMachine.ChangeState("RBPlayState");
        RBMessageBus.DispatchOnTurnStart(context.turnManager.currentRound.RoundIndex, currentTurnRobot);
        currentTurnRobot.Controller.DrawTurnActionCard();
    }
}
