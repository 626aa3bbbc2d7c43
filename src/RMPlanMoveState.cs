/*
 * Gives control to the current-turn robot while its move is planned. Enter activates its
 * controller, subscribes to its turn end, and shows the HUD and pause button only for human
 * robots. It offers the shop on shop hexes, then either ends the turn at once for a dead robot or
 * jumps to online-invitation handling if an invitation is waiting. Each frame ticks the
 * controller, and LB or RB can hand input to the augment holder until it ends. The turn end leads
 * to RMCheckHazardState.
 */
using UnityEngine;

public class RMPlanMoveState : RMState {

    /// <summary>
    /// True while the augment holder has input and the robot controller is off; it stops the holder
    /// being opened twice.
    /// </summary>
    bool OnAugmentButtonHolder;

    RMRobotController activeRobotController;

    public RMPlanMoveState() {}

    public override void Enter() {
        OnAugmentButtonHolder = false;

        activeRobotController = context.scene.model.CurrentTurnRobot.controller;
        activeRobotController.SetControllerActive(true);
        Debug.Log("ENTER PLAN MOVE STATE: " + activeRobotController.model.user.Robot.RobotName);

        // Removing before adding keeps a single subscription even when the state is entered again
        // with the same controller.
        activeRobotController.onTurnEnd -= OnTurnEnd;
        activeRobotController.onTurnEnd += OnTurnEnd;

        bool isActive = !activeRobotController.model.user.IsAI;
        context.scene.view.sceneUIView.SetMenuActive(isActive);
        context.scene.view.sceneUIView.SetPauseActive(!activeRobotController.model.user.IsAI);
        context.scene.view.sceneUIView.UpdateCurrentRobot(activeRobotController.model);

        CheckForShop();

        context.scene.model.mouseCursor.SetCursorActive(true);

        // A dead robot's turn ends without waiting for any input.
        if(activeRobotController.model.user.Robot.isDead) {
            Debug.Log("RMPlanMoveState Robot is dead so end turn: " + activeRobotController.model.user.Robot.RobotName);
            OnTurnEnd();
        } else if(!string.IsNullOrEmpty(PersistentMonoSingleton<PlatformManager>.Instance.lastInvitationMessage)) {
            context.stateMachine.ChangeState("RMAcceptOnlineInvitationState");
        }

        base.Enter();
    }

    public override void Exit() {
        Debug.Log("EXIT PLAN MOVE STATE: " + activeRobotController.model.user.Robot.RobotName);

        // Covers leaving the state while the augment holder is still open.
        context.scene.view.sceneUIView.augmentButtonHolder.OnEnd -= HandleOnAugmentButtonHolderEnd;
        activeRobotController.SetControllerActive(false);

        context.scene.view.sceneUIView.SetMenuActive(false);
        context.scene.view.sceneUIView.SetPauseActive(false);
        context.scene.view.HideShopButton();

        context.scene.model.mouseCursor.SetCursorActive(false);

        base.Exit();
    }

    public override void Reason() {
        base.Reason();

        if(!OnAugmentButtonHolder) {
            if(PersistentMonoSingleton<UIInputManager>.Instance.inputController.GetButtonDown(InputController.ButtonName.LB)
                || PersistentMonoSingleton<UIInputManager>.Instance.inputController.GetButtonDown(InputController.ButtonName.RB))  {
                if(context.scene.view.sceneUIView.augmentButtonHolder.IsAvailable) {
                    OnAugmentButtonHolder = true;

                    // The controller is turned off so input goes to the augment buttons until the
                    // holder ends.
                    activeRobotController.SetControllerActive(false);

                    context.scene.view.sceneUIView.augmentButtonHolder.SetButtonListActive(true);
                    context.scene.view.sceneUIView.augmentButtonHolder.SetMenuActive(true);
                    context.scene.view.sceneUIView.augmentButtonHolder.OnEnd += HandleOnAugmentButtonHolderEnd;
                }
            }
        }
    }

    /// <summary>
    /// Gives input back to the robot controller and lets LB or RB open the holder again.
    /// </summary>
    void HandleOnAugmentButtonHolderEnd() {
        context.scene.view.sceneUIView.augmentButtonHolder.OnEnd -= HandleOnAugmentButtonHolderEnd;
        OnAugmentButtonHolder = false;
        activeRobotController.SetControllerActive(true);

        context.scene.view.sceneUIView.augmentButtonHolder.SetMenuActive(false);
    }

    void CheckForShop() {
        HexData hexData = context.scene.model.grid.model.RetrieveHexData(activeRobotController.model.hexCoord);
        // The shop button is offered only to human robots standing on a shop hex.
        if(hexData.IsShop && !activeRobotController.model.user.IsAI) {
            context.scene.view.ShowShopButton(activeRobotController, hexData.shopData);
        }
    }

    public override void Update(float deltaTime) {
        activeRobotController.Update(deltaTime);
        base.Update(deltaTime);
    }

    void OnTurnEnd() {
        Debug.Log("RMPlanMoveState OnTurnEnd");
        context.stateMachine.ChangeState("RMCheckHazardState");
    }
}
