/*
 * Scripts the fourth turn of the second tutorial battle, which is free play. DoInit turns the
 * cursor and HUD menu back on and offers draws, upgrades, re-upgrades, attacking and ending the
 * turn, with no tutorial hints.
 */
using System.Collections.Generic;

public class Tutorial_Battle2_Turn4 : Tutorial_BattleTurn
{
	public Tutorial_Battle2_Turn4 () { }


	public override void Create( RBScene battleScene, RBRobotMoveManager moveManager, RBRobot robot, RBRobot aiRobot )
	{
		base.Create( battleScene, moveManager, robot, aiRobot );
	}

	protected override void DoInit()
	{
		currentMoveListAction = moveList_Complete;		
		robot.Controller.moveManager.SetValidMoveList( retrieveValidMoveList() );

		battleScene.controller.cursor.SetActive( true );
		battleScene.view.view.gameHUDView.SetMenuActive( true );
	}

	/// <summary>
	/// Draws have no hand-size limit here, and an attack move is offered alongside ending the turn.
	/// </summary>
	void moveList_Complete()
	{
		robot.Controller.moveManager.RebuildMoves();

		RBMove[] drawMoves = moveManager.GetMoves<RBDrawCardMove>();

		if( drawMoves != null )
		{
			validMovesList.AddRange( drawMoves );
		}

		RBMove[] upgradeMoves = moveManager.GetMoves<RBUpgradeCardMove>();

		if( upgradeMoves != null )
		{
			validMovesList.AddRange( upgradeMoves );
		}

		RBMove[] reUpgradeMoves = moveManager.GetMoves<RBReUpgradeCardMove>();

		if( reUpgradeMoves != null )
		{
			validMovesList.AddRange( reUpgradeMoves );
		}

		validMovesList.Add( moveManager.GetMove<RBInitiateAttackMove>() );
		validMovesList.Add( moveManager.GetMove<RBEndTurnMove>() );
	}

	/// <summary>
	/// Below 7 action cards the AI draws one. It then builds its defence circuit until it is
	/// complete, and only after that its attack circuit, using the shared random move helpers. Once
	/// both circuits are complete, it adds nothing beyond the draw.
	/// </summary>
	public override List<System.Func<RBMove>> RetrieveAICurrentTurnMoveList( RBRobot currentRobot )
	{
		var moveList = new List<System.Func<RBMove>>();

		if( currentRobot.hand.actionCards.Count < 7 )
		{
			moveList.Add( delegate
			{
				return new RBDrawActionCardMove( currentRobot.Controller, 1 );
			} );
		}

		if( !currentRobot.defenceCircuit.IsComplete )
		{
			moveList.AddRange( RetrieveRandomDefenceAIMoveList( currentRobot ) );
		}
		else if( !currentRobot.attackCircuit.IsComplete )
		{
			moveList.AddRange( RetrieveRandomAttackAIMoveList( currentRobot ) );
		}

		return moveList;
	}
}
