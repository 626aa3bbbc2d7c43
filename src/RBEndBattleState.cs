/*
 * Closing pause of a battle: it disables the end-turn button, waits just over half a second, then
 * switches to the results state.
 */
using UnityEngine;

public class RBEndBattleState : RBState
{
    private const float time = 0.5f;

    public override void Enter()
    {
        context.scene.view.view.dock.endTurnButton.SetEnabled(false);
        base.Enter();       
    }

	public override void Reason()
	{
        if (elapsedTimeInState > time)
        {
            context.StateMachine.ChangeState("RBResultsState");
        }
		
		base.Reason();
	}
}
