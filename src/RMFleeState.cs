/*
 * Runs a robot's flee. It picks the fleeing controller either from the current turn, when coming
 * from a narrative, or from the given user under a temporary turn. The flee price is charged only
 * in the second case. The controller is ticked each frame until its flee-end event. Then it
 * unsubscribes, ends the temporary turn, and moves to the narrative outcome check or to the
 * end-turn state.
 */
using UnityEngine;

public class RMFleeState : RMState {
    public bool comesFromNarrative;
    public RUser robot;

    private RMRobotController robotController;

    public RMFleeState() {}

    public override void Enter() {
        if(comesFromNarrative) {
            robotController = context.scene.model.CurrentTurnRobot.controller;
        } else {
            context.scene.game.turnManager.SetTemporaryTurn(robot);
            robotController = context.scene.model.robotDictionary[robot.Robot.arenaRobotId].controller;
        }

        Debug.Log("RMFleeState: Enter - fleeing robot:" + robotController.model.user.Robot.RobotName);
        if(!comesFromNarrative) {
            robotController.model.user.Robot.Money -= robotController.model.user.Robot.FleePrice;
        }

        // Subscribed before Flee starts, so the end event is caught even if it is raised straight
        // away.
        robotController.OnFleeEnd += OnRobotFleeEnd;
        robotController.Flee(9, robotController.model.hexCoord);

        base.Enter();
    }

    public override void Exit() {
        Debug.Log("RMFleeState: Exit");
        base.Exit();
    }

    public override void Update(float deltaTime) {
        robotController.Update(deltaTime);
        base.Update(deltaTime);
    }

    void OnRobotFleeEnd() {
        Debug.Log("RMFleeState: OnRobotFleeEnd");
        robotController.OnFleeEnd -= OnRobotFleeEnd;
        // Cleared so that the next entry must be given a robot again.
        robot = null;
        context.scene.game.turnManager.EndTemporaryTurn();

        if(comesFromNarrative) {
            context.stateMachine.ChangeState("RMCheckNarrativeOutcomeState");
        } else {
            context.scene.model.stateMachine.ChangeState("RMEndTurnState");
        }

        robotController = null;
    }
}
