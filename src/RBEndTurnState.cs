/*
 * Ends the current turn. It hides the cursor and dock and finishes the turn, then a coroutine
 * waits one second. If that was the round's last turn it starts a new round, and it always moves
 * to the pre-turn state.
 */
using UnityEngine;
using System.Collections;

public class RBEndTurnState : RBState
{
    public override void Enter()
    {
        context.scene.controller.cursor.SetActive(false);
        context.scene.view.view.dock.Hide();
        context.turnManager.currentRound.currentTurn.EndTurn();

        // The coroutine runs on the shared MonoBehaviourProxy object rather than on this state.
        MonoSingleton<MonoBehaviourProxy>.Instance.StartCoroutine(EndTurnAnimation());

        base.Enter();
    }

    private IEnumerator EndTurnAnimation()
    {
        yield return new WaitForSeconds(1f);
        // The new round starts before the state change, so the following pre-turn and start-turn
        // states work on the fresh round.
        if (context.turnManager.currentRound.IsLastTurn(context.turnManager.currentRound.currentTurn))
        {
            context.turnManager.StartNewRound();
        }
        context.StateMachine.ChangeState("RBPreTurnState");
    }
}
