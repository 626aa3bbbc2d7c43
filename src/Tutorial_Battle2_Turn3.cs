/*
 * Scripts the third turn of the second tutorial battle, in which the AI attacks. Create arms a
 * one-shot handler for the end of the attack. That handler shows a two-page result message, turns
 * off the cursor and lets the tutorial advance. Closing the message tells the AI's tutorial
 * controller to run its next move.
 */
using System.Collections.Generic;
using UnityEngine;

public class Tutorial_Battle2_Turn3 : Tutorial_BattleTurn
{
	public Tutorial_Battle2_Turn3 () { }


	/// <summary>
	/// Subscribed here rather than in DoInit. The handler removes itself, so it runs for one attack
	/// end only.
	/// </summary>
	public override void Create( RBScene battleScene, RBRobotMoveManager moveManager, RBRobot robot, RBRobot aiRobot )
	{
		base.Create( battleScene, moveManager, robot, aiRobot );

		// Cards player
		var actionPool = new RBPoolDeck( robot.robot, new List<RBCardType> { RBCardType.UpgradeDefence, RBCardType.UpgradeAttack } );
		// The attack pool holds only five-fuel cells this turn.
		var attackPool = new RBPoolDeck( robot.robot, new List<RBCardType> { RBCardType.FuelCell5 } );
		robot.actionDeck = new RBActionDeck( actionPool, attackPool );

		RBMessageBus.OnCurrentAttackEnd += OnAIRobotAttackEnd;
	}

	protected override void DoInit()
	{
		currentMoveListAction = moveList_DrawAndUpgrade;
		robot.Controller.moveManager.SetValidMoveList( retrieveValidMoveList() );

	}

	void OnAIRobotAttackEnd()
	{
		RBMessageBus.OnCurrentAttackEnd -= OnAIRobotAttackEnd;

		ShowAttackCompletedMessage();
		battleScene.controller.cursor.SetActive( false );

		canMoveToNextTurn = true;
	}

	void ShowAttackCompletedMessage()
	{
		string robotName = aiRobot.robot.RobotName.ToUpper();

		string attackMessage;

		// An empty player defence circuit selects the succeeded text; any filled slot selects the
		// failed text.
		if( robot.defenceCircuit.AllSlotsEmpty )
		{
			attackMessage = MonoSingleton<LocalizedTextDatabase>.Instance.Get( "rb_tutorial_2_3_attack_succeeded" );
		}
		else
		{
			attackMessage = MonoSingleton<LocalizedTextDatabase>.Instance.Get( "rb_tutorial_2_3_attack_failed" );
		}

		string revengeMessage = MonoSingleton<LocalizedTextDatabase>.Instance.Get( "rb_tutorial_2_3_revenge" );

		attackMessage = attackMessage.Replace( "#robotName", robotName );

		List<string> messageList = new List<string> { attackMessage.ToUpper(), revengeMessage.ToUpper() };

		battleScene.view.view.uiPanels.tutorialPopUpView.ShowMessage( messageList );
		battleScene.view.view.uiPanels.tutorialPopUpView.mainMessageBox.onMessageEnd += OnAttackFailedMessageEnd;
	}

	void OnAttackFailedMessageEnd()
	{
		battleScene.view.view.uiPanels.tutorialPopUpView.mainMessageBox.onMessageEnd -= OnAttackFailedMessageEnd;
		battleScene.view.view.uiPanels.tutorialPopUpView.mainMessageBox.gameObject.SetActive( false );

		// The cast needs the AI's controller to be an RBTutorialPlayerController and throws
		// InvalidCastException otherwise.
		RBTutorialPlayerController tutController = (RBTutorialPlayerController)aiRobot.Controller;
		tutController.ExecuteNextMove();
	}


	/// <summary>
	/// Draws have no hand-size limit here, and the end-turn move comes from GetValidMove.
	/// </summary>
	void moveList_DrawAndUpgrade()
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

		validMovesList.Add( moveManager.GetValidMove<RBEndTurnMove>() );
	}

	/// <summary>
	/// While the AI holds fewer than 7 action cards, it first draws a defence upgrade. It then
	/// attacks the player, with the energy cost read from the player's moveCostManager; robot here
	/// is the field, since this parameter is named currentRobot.
	/// </summary>
	public override List<System.Func<RBMove>> RetrieveAICurrentTurnMoveList( RBRobot currentRobot )
	{
		var moveList = new List<System.Func<RBMove>>();

		if( currentRobot.hand.actionCards.Count < 7 )
		{
			moveList.Add( delegate
			{
				return new RBDrawActionCardByTypeMove( currentRobot.Controller, 1, RBCardType.UpgradeDefence );
			} );
		}

		moveList.Add( delegate
		{
			return new RBInitiateAttackMove( currentRobot.Controller, robot, robot.moveCostManager.AttackEnergyCost );
		} );


		return moveList;
	}
}
