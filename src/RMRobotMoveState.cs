/*
 * Hands input to the current turn robot's controller while it moves. Enter stores that controller,
 * activates it, shows the cursor and listens for the end of the move. Update forwards frames to
 * the controller while its robot is alive. When the move ends the state returns to
 * RMPlanMoveState, and Exit undoes each step on the stored controller.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class RMRobotMoveState  : RMState {
    RMRobotController activeRobotController;
        
    public RMRobotMoveState() {
    }

    public override void Enter() {
        activeRobotController = context.scene.model.CurrentTurnRobot.controller;
        Debug.Log("RMRobotMoveState: Enter for " + activeRobotController.model.user.Robot.RobotName);

        activeRobotController.SetControllerActive(true);
        activeRobotController.OnCurrentMoveEnd += HandleOnCurrentMoveEnd;

        context.scene.view.sceneUIView.SetMenuActive(false);
        context.scene.model.mouseCursor.SetCursorActive(true);
        context.scene.view.HideShopButton();

        base.Enter();
    }

    public override void Exit() {
        Debug.Log("RMRobotMoveState: Exit for " + activeRobotController.model.user.Robot.RobotName);
        activeRobotController.OnCurrentMoveEnd -= HandleOnCurrentMoveEnd;
        activeRobotController.SetControllerActive(false);

        context.scene.view.sceneUIView.SetMenuActive(false);
        context.scene.view.sceneUIView.SetPauseActive(false);
        context.scene.model.mouseCursor.SetCursorActive(false);

        base.Exit();
    }

    void HandleOnCurrentMoveEnd() {
        context.stateMachine.ChangeState("RMPlanMoveState");
    }
    
    /// <summary>
    /// Frames stop being forwarded once the robot is dead.
    /// </summary>
    public override void Update(float deltaTime) {
        if (!activeRobotController.model.user.Robot.isDead) {
            activeRobotController.Update(deltaTime);
        }

        base.Update(deltaTime);
    }
}
