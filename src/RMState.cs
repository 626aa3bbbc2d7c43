/*
 * Base for the map states. It provides EndCurrentTurn, which closes the HUD turn and reports the
 * ending robot, the alive human robots and whether that robot is the last human alive. Only after
 * that report does it advance the turn and move to RMIntroState.
 */
using UnityEngine;

public abstract class RMState : StateRMModel {
    protected RMState() {
    }

    protected void EndCurrentTurn() {
        Debug.Log("RMState EndCurrentTurn");
        context.scene.view.sceneUIView.EndTurn();
        context.scene.model.grid.model.DispatchOnEndTurn(context.scene.model.CurrentTurnRobot, context.scene.model.AliveNonAIRobots(), context.scene.game.turnManager.IsCurrentRobotLastNonAIUserRobotAlive());
        context.scene.game.turnManager.UpdateTurn();
        context.stateMachine.ChangeState("RMIntroState");
    }
}
