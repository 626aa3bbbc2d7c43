/*
 * Runs between turns. After a short pause it shows a turn-penalty message if the current robot has
 * one. If the device has to be handed over, it swaps slot visibility to the next robot, hides the
 * dock and cursor, and shows a pass-device overlay whose ready button leads to the end-turn state.
 * Otherwise it goes straight to that state.
 */
using UnityEngine;
using System.Collections;

public class RBPassDeviceState : RBState
{
    private PassDeviceOverlay passDeviceOverlay;
    private RBRobot nextTurnRobot;
    private RBRobot currentTurnRobot;

    public override void Enter()
    {
        base.Enter();
        MonoSingleton<MonoBehaviourProxy>.Instance.StartCoroutine(CheckForTurnPenalty());
    }

    public override void Exit()
    {
        // If the state is left before ready is clicked, the overlay is unsubscribed and destroyed
        // here.
        if (passDeviceOverlay != null)
        {
            passDeviceOverlay.readyButton.OnClick -= OnReadyButtonClick;
            Object.Destroy(passDeviceOverlay.gameObject);
        }

        base.Exit();
    }

    private void UpdateRobotVisibility()
    {
        nextTurnRobot = (RBRobot)context.turnManager.currentRound.NextTurnOwner;
        currentTurnRobot = (RBRobot)context.turnManager.currentRound.CurrentTurnOwner;
        // The next robot's slots are shown and the current robot's hidden. Both calls pass the
        // current robot's boost-hidden flag, negated, as the second argument.
        nextTurnRobot.SetSlotVisibility(true, !currentTurnRobot.Controller.isBoostHidden);
        currentTurnRobot.SetSlotVisibility(false, !currentTurnRobot.Controller.isBoostHidden);

        // Hide dock
        context.scene.view.view.dock.Hide();
        context.scene.controller.cursor.SetActive(false);
    }
    
	private IEnumerator CheckForTurnPenalty()
	{
		// Quarter-second pause before the penalty check.
		yield return new WaitForSeconds(0.25f);

        if (context.CurrentTurnRobot.inTurnPenalty)
        {
            // The penalty text floats 3.5 units above the world origin, and the flow waits one
            // more second before checking the device pass.
            Vector3 position = Vector3.zero + Vector3.up * 3.5f;
            ScaleNumber scaleNumber = BattleEffectDatabase.InstantiateScaleNumber(position);
            scaleNumber.SetMessage(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_turn_penalty").ToUpper(), 0.5f);

            yield return new WaitForSeconds(1f);
        }

		CheckForPassDevice();
	}

    private void CheckForPassDevice()
    {
        if (context.scene.model.HasToPassDevice)
        {
            // Visibility is updated first because it sets nextTurnRobot, which the overlay then
            // reads for the user and robot names.
            UpdateRobotVisibility();
            ShowPassDeviceOverlay();
        }
        else
        {
            context.StateMachine.ChangeState("RBEndTurnState");
        }
    }

    private void ShowPassDeviceOverlay()
    {
        passDeviceOverlay = ObjectX.Instantiate(MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase.passDeviceOverlayPrefab);
        passDeviceOverlay.Show(nextTurnRobot.Controller.user.Name, nextTurnRobot.robot.RobotName);
        passDeviceOverlay.readyButton.OnClick += OnReadyButtonClick;
    }

    private void OnReadyButtonClick()
    {
        // The handler is removed and the overlay destroyed before the state change, so Exit finds
        // nothing left to clean up.
        passDeviceOverlay.readyButton.OnClick -= OnReadyButtonClick;
        Object.Destroy(passDeviceOverlay.gameObject);
        context.StateMachine.ChangeState("RBEndTurnState");
    }
}
