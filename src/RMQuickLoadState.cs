/*
 * Resumes a restored map: it clears the saved state data so later RMPreSceneState entries no
 * longer route here, switches to move planning and starts the current robot's turn.
 */
using UnityEngine;

public class RMQuickLoadState : RMState {

	public RMQuickLoadState() {
	}

    public override void Enter() {
        context.scene.game.mapGameStateData = null;
        context.stateMachine.ChangeState("RMPlanMoveState");
        context.scene.model.CurrentTurnRobot.controller.StartTurn(false);
        
        base.Enter();
    }

    public override void Reason() {
        
        base.Reason();
    }
}
