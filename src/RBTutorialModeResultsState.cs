/*
 * While the tutorial's battleIndex is below 1, the state advances both battle indices, resets both
 * robots and reloads the battle scene; otherwise it moves to RBTutorialCheckUnlockState. Starting
 * from 0, this gives two tutorial battles.
 */
using UnityEngine;

public class RBTutorialModeResultsState : RBState
{
	public RBTutorialModeResultsState()
	{
	}

	public override void Enter()
	{
		base.Enter();
		
		EndBattle();
	}

	private void EndBattle()
	{
		if (PersistentMonoSingleton<Main>.Instance.currentTournament.battleIndex < 1)
		{
			PersistentMonoSingleton<Main>.Instance.currentTournament.battleIndex++;
			PersistentMonoSingleton<Main>.Instance.currentTournament.currentArenaBattleIndex++;
			
			RBRobot p1Robot = (RBRobot)context.scene.model.playerManager.players[0];
			RBRobot p2Robot = (RBRobot)context.scene.model.playerManager.players[1];
			
			p1Robot.robot.ResetState();
			p2Robot.robot.ResetState();
			
			context.scene.game.LoadScene(GameStateId.Battle);
		}
		else
		{
			context.StateMachine.ChangeState("RBTutorialCheckUnlockState");
		}
	}
}
