/*
 * On entry, runs the current-turn robot's pre-turn step and updates the scoreboard's arch-enemy
 * view. Once more than 0.15 seconds have passed in the state, it moves to RMStartTurnState.
 */
using UnityEngine;

public class RMIntroState : RMState {

    private const float time = 0.15f;

    public RMIntroState() {}

    public override void Enter() {
        RMRobot robot = context.scene.model.CurrentTurnRobot;
        Debug.Log("RMIntroState: robot = " + robot.model.user.Robot.RobotName);
        robot.controller.PreTurn();

        context.scene.view.scoreboardUIView.UpdateArchEnemy(robot);

        base.Enter();
    }

    public override void Reason() {
        if(elapsedTimeInState > time) {
            context.stateMachine.ChangeState("RMStartTurnState");
        }

        base.Reason();
    }
}
