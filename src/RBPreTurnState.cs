/*
 * Short gap before a turn: it logs on entry and switches to the start-turn state once more than
 * 0.25 seconds have passed.
 */
using UnityEngine;

public class RBPreTurnState : RBState
{
    private const float waitTime = 0.25f;

    public override void Enter()
    {
        Debug.Log("Enter RBPreTurnState");
    }

    public override void Reason()
    {
        if (elapsedTimeInState > waitTime)
        {
            context.StateMachine.ChangeState("RBStartTurnState");
        }
        base.Reason();
    }
}
