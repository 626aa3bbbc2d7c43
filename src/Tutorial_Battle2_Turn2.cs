/*
 * Scripts the second turn of the second tutorial battle, where the player must finish the defence
 * circuit before the AI attacks. DoInit blocks all moves and shows a warning that names the AI
 * robot; when the warning ends, draws and upgrades are enabled and the circuit is checked. Each
 * executed upgrade checks the circuit again, and a complete circuit sets canMoveToNextTurn and
 * shows its strength. A draw that fills the hand while fewer than two defence slots are filled
 * shows a build-up hint instead. Both hints block moves until clicked, and their close handlers
 * restore the draw-and-upgrade list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Tutorial_Battle2_Turn2 : Tutorial_BattleTurn
{
	// Fields
	const int maxActionCards = 4;

	// Constructor
	public Tutorial_Battle2_Turn2 () { }


	public override void Create( RBScene battleScene, RBRobotMoveManager moveManager, RBRobot robot, RBRobot aiRobot )
	{
		base.Create( battleScene, moveManager, robot, aiRobot );
	}

	/// <summary>
	/// Moves stay blocked until the opening message ends. The execute and pause handlers added here
	/// are removed in EndTurn.
	/// </summary>
	protected override void DoInit()
	{
		currentMoveListAction = CreateNoneValidMoveList;
		robot.Controller.moveManager.SetValidMoveList( retrieveValidMoveList() );

		ShowOpponentIsReadyToAttackMessage();
		battleScene.controller.cursor.SetActive( false );
		moveManager.OnExecuteMove += OnExecuteMove;
		RBMessageBus.OnGamePause += HandleOnGamePause;
	}

	/// <summary>
	/// Also switches to the empty move list, so nothing stays playable after the turn ends.
	/// </summary>
	protected override void EndTurn()
	{
		moveManager.OnExecuteMove -= OnExecuteMove;
		RBMessageBus.OnGamePause -= HandleOnGamePause;

		currentMoveListAction = CreateNoneValidMoveList;
		robot.Controller.moveManager.SetValidMoveList( retrieveValidMoveList() );
	}

	/// <summary>
	/// After an unpause, re-applies the current valid move list 0.05 s later, using a coroutine on
	/// the MonoBehaviourProxy singleton.
	/// </summary>
	void HandleOnGamePause( bool isPause )
	{
		if( !isPause )
		{
			MonoSingleton<MonoBehaviourProxy>.Instance.StartCoroutine( SetValidMoveList() );
		}
	}

	IEnumerator SetValidMoveList()
	{
		yield return new WaitForSeconds( 0.05f );

		robot.Controller.moveManager.SetValidMoveList( retrieveValidMoveList() );
	}

	/// <summary>
	/// Exactly one filled defence slot selects the complete-defence text; any other count,
	/// including 0, selects the build-defence text. The AI robot's name replaces #robotName, and
	/// both parts are uppercased and joined by a line break into one page.
	/// </summary>
	void ShowOpponentIsReadyToAttackMessage()
	{
		bool completeDefence = robot.defenceCircuit.NumFilledSlots == 1;

		string defenceMessage = MonoSingleton<LocalizedTextDatabase>.Instance.Get( completeDefence ? "rb_tutorial_2_2_complete_defence" : "rb_tutorial_2_2_build_defence" );

		string robotName = aiRobot.robot.RobotName.ToUpper();

		string attackMessage = MonoSingleton<LocalizedTextDatabase>.Instance.Get( "rb_tutorial_2_2_ai_complete_attack" );
		attackMessage = attackMessage.Replace( "#robotName", robotName );

		List<string> messageList = new List<string> { attackMessage.ToUpper() + " \n" + defenceMessage.ToUpper() };

		battleScene.view.view.uiPanels.tutorialPopUpView.ShowMessage( messageList );
		battleScene.view.view.uiPanels.tutorialPopUpView.mainMessageBox.onMessageEnd += HandleOnOpponentIsReadyToAttackMessageEnd;
	}

	/// <summary>
	/// Enables the draw-and-upgrade list and checks the circuit at once, so a circuit already
	/// complete at the start of the turn goes straight to the done message.
	/// </summary>
	void HandleOnOpponentIsReadyToAttackMessageEnd()
	{
		battleScene.controller.cursor.SetActive( true );
		battleScene.view.view.gameHUDView.SetMenuActive( true );

		battleScene.view.view.uiPanels.tutorialPopUpView.mainMessageBox.onMessageEnd -= HandleOnOpponentIsReadyToAttackMessageEnd;
		battleScene.view.view.uiPanels.tutorialPopUpView.mainMessageBox.gameObject.SetActive( false );

		currentMoveListAction = moveList_DrawAndUpgrade;
		robot.Controller.moveManager.SetValidMoveList( retrieveValidMoveList() );

		CheckForCompleteDefence();
	}

	/// <summary>
	/// The move list is not changed here: each hint blocks it, and the hint's close handler
	/// restores it. For example, drawing to 4 cards with one defence slot filled shows the hint
	/// with the complete-defence text.
	/// </summary>
	void OnExecuteMove( RBMove move )
	{
		if( move.GetType() == typeof( RBDrawActionCardMove ) )
		{
			if( robot.hand.actionCards.Count >= maxActionCards && robot.defenceCircuit.NumFilledSlots < 2 )
			{
				ShowBuildUpDefenceMessage();
			}
		}
		else if( move.GetType() == typeof( RBUpgradeCardMove ) )
		{
			CheckForCompleteDefence();
		}
	}

	/// <summary>
	/// Completion comes from the circuit's IsComplete. While it stays true, every executed upgrade
	/// opens the done message again.
	/// </summary>
	void CheckForCompleteDefence()
	{
		if( robot.defenceCircuit.IsComplete )
		{
			canMoveToNextTurn = true;
			ShowCompleteDefenceMessage();
		}
	}

	/// <summary>
	/// Blocks moves and points at the defence circuit, using the same 0.75 offsets as the done
	/// message. Its text again depends on exactly one slot being filled.
	/// </summary>
	void ShowBuildUpDefenceMessage()
	{
		currentMoveListAction = CreateNoneValidMoveList;
		robot.Controller.moveManager.SetValidMoveList( retrieveValidMoveList() );

		RBRobotSlotView slotView = battleScene.view.view.battlefield.RetrieveRobotSlotViewByRobotModel( robot );

		Vector3 worldPosition = slotView.UI.circuitView.defenceCircuit.transform.position;
		Vector3 panelWorldPosition = worldPosition.AddY( -0.75f ).AddX( 0.75f );

		Vector3 panelPosition = ScreenDimension.WorldToScreenPosition( battleScene.view.view.camerasManager.battleCamera, panelWorldPosition );
		Vector3 circuitPosition = ScreenDimension.WorldToScreenPosition( battleScene.view.view.camerasManager.battleCamera, worldPosition );

		bool completeDefence = robot.defenceCircuit.NumFilledSlots == 1;

		string message = MonoSingleton<LocalizedTextDatabase>.Instance.Get( completeDefence ? "rb_tutorial_2_2_complete_defence_v2" : "rb_tutorial_2_2_build_defence_v2" );

		battleScene.view.view.uiPanels.tutorialPopUpView.ShowContextMessage( panelPosition, message.ToUpper(), true, circuitPosition, PopUpArrowPosition.UpLeft );
		battleScene.view.view.uiPanels.tutorialPopUpView.contextMessageBox.onClick += OnBuildUpDefenceMessageClosed;
		battleScene.controller.cursor.SetActive( false );
	}

	/// <summary>
	/// Shows the circuit's FuelValue in place of #defenceStrength and blocks moves until the panel
	/// is clicked.
	/// </summary>
	void ShowCompleteDefenceMessage()
	{
		currentMoveListAction = CreateNoneValidMoveList;
		robot.Controller.moveManager.SetValidMoveList( retrieveValidMoveList() );

		RBRobotSlotView slotView = battleScene.view.view.battlefield.RetrieveRobotSlotViewByRobotModel( robot );

		Vector3 worldPosition = slotView.UI.circuitView.defenceCircuit.transform.position;
		Vector3 panelWorldPosition = worldPosition.AddY( -0.75f ).AddX( 0.75f );

		Vector3 panelPosition = ScreenDimension.WorldToScreenPosition( battleScene.view.view.camerasManager.battleCamera, panelWorldPosition );
		Vector3 circuitPosition = ScreenDimension.WorldToScreenPosition( battleScene.view.view.camerasManager.battleCamera, worldPosition );

		string message = MonoSingleton<LocalizedTextDatabase>.Instance.Get( "rb_tutorial_2_2_complete_defence_done" );
		message = message.Replace( "#defenceStrength", robot.defenceCircuit.FuelValue.ToString() );

		battleScene.view.view.uiPanels.tutorialPopUpView.ShowContextMessage( panelPosition, message.ToUpper(), true, circuitPosition, PopUpArrowPosition.UpLeft );
		battleScene.view.view.uiPanels.tutorialPopUpView.contextMessageBox.onClick += OnCompleteDefenceMessageClosed;
		battleScene.controller.cursor.SetActive( false );
	}

	void OnBuildUpDefenceMessageClosed()
	{
		battleScene.controller.cursor.SetActive( true );
		battleScene.view.view.gameHUDView.SetMenuActive( true );

		battleScene.view.view.uiPanels.tutorialPopUpView.contextMessageBox.onClick -= OnBuildUpDefenceMessageClosed;
		battleScene.view.view.uiPanels.tutorialPopUpView.HideContextMessage();

		currentMoveListAction = moveList_DrawAndUpgrade;
		robot.Controller.moveManager.SetValidMoveList( retrieveValidMoveList() );
	}

	void OnCompleteDefenceMessageClosed()
	{
		battleScene.controller.cursor.SetActive( true );
		battleScene.view.view.gameHUDView.SetMenuActive( true );

		battleScene.view.view.uiPanels.tutorialPopUpView.contextMessageBox.onClick -= OnCompleteDefenceMessageClosed;
		battleScene.view.view.uiPanels.tutorialPopUpView.HideContextMessage();

		currentMoveListAction = moveList_DrawAndUpgrade;
		robot.Controller.moveManager.SetValidMoveList( retrieveValidMoveList() );
	}

	/// <summary>
	/// Draws use RBDrawCardMove here and are offered only while the hand holds fewer than
	/// maxActionCards. Upgrades, re-upgrades and ending the turn are always added.
	/// </summary>
	void moveList_DrawAndUpgrade()
	{
		robot.Controller.moveManager.RebuildMoves();

		if( robot.hand.actionCards.Count < maxActionCards )
		{
			RBMove[] drawMoves = moveManager.GetMoves<RBDrawCardMove>();

			if( drawMoves != null )
			{
				validMovesList.AddRange( drawMoves );
			}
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

		validMovesList.Add( moveManager.GetMove<RBEndTurnMove>() );
	}

	/// <summary>
	/// The conditions are read when the list is built; each delegate creates its move later. Below
	/// 7 action cards (maxActionCards + 3), the AI draws a fuel-4 attack upgrade while its attack
	/// circuit is incomplete, and any action card otherwise. It then fills an empty bottom attack
	/// slot with its highest-fuel attack upgrade, or, once that slot is filled, adds the shared
	/// random defence moves.
	/// </summary>
	public override List<System.Func<RBMove>> RetrieveAICurrentTurnMoveList( RBRobot currentRobot )
	{
		var moveList = new List<System.Func<RBMove>>();

		if( currentRobot.hand.actionCards.Count < maxActionCards + 3 )
		{
			if( !currentRobot.attackCircuit.IsComplete )
			{
				moveList.Add( delegate
				{
					return new RBDrawActionCardByTypeMoveAndFuelValueMove( currentRobot.Controller, 1, RBCardType.UpgradeAttack, 4 );
				} );
			}
			else
			{
				moveList.Add( delegate
				{
					return new RBDrawActionCardMove( currentRobot.Controller, 1 );
				} );
			}
		}

		if( !currentRobot.attackCircuit.bottomSlot.Filled )
		{
			moveList.Add( delegate
			{
				RBUpgradeAttackCard card = currentRobot.hand.actionCards.RetrieveHighestFueldCardByType<RBUpgradeAttackCard>();
				return new RBUpgradeCardMove( currentRobot.Controller, currentRobot.attackCircuit.bottomSlot, card, 1 );
			} );
		}
		else
		{
			moveList.AddRange( RetrieveRandomDefenceAIMoveList( currentRobot ) );
		}

		return moveList;
	}
}
