/*
 * Lets the current turn robot's controller carry out a teleport. Enter stores and activates the
 * controller, shows the cursor and hides the menu and the shop button. The controller's teleport
 * event moves the state to RMPlanMoveState, and Exit detaches from and deactivates the same stored
 * controller.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class RMRobotTeleportState  : RMState {
    RMRobotController activeRobotController;
        
    public RMRobotTeleportState() {
    }

    public override void Enter() {
        activeRobotController = context.scene.model.CurrentTurnRobot.controller;

        activeRobotController.SetControllerActive(true);
        activeRobotController.OnTeleport += HandleOnTeleport;

        context.scene.view.sceneUIView.SetMenuActive(false);
        context.scene.model.mouseCursor.SetCursorActive(true);
        context.scene.view.HideShopButton();

        base.Enter();
    }

    public override void Exit() {
        activeRobotController.OnTeleport -= HandleOnTeleport;
        activeRobotController.SetControllerActive(false);

        context.scene.view.sceneUIView.SetMenuActive(false);
        context.scene.view.sceneUIView.SetPauseActive(false);
        context.scene.model.mouseCursor.SetCursorActive(false);

        base.Exit();
    }

    /// <summary>
    /// Any teleport event returns to move planning, whatever the flag.
    /// </summary>
    void HandleOnTeleport(bool isActive) {
        context.stateMachine.ChangeState("RMPlanMoveState");
    }
}
