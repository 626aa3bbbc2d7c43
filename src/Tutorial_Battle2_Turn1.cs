/*
 * Scripts the first turn of the second tutorial battle, which introduces the defence upgrade card.
 * Create sets up both decks and hands. DoInit opens a new-card overlay; closing it opens a defend
 * message, and when that message ends the player may finally draw, upgrade and end the turn. While
 * moves run, OnExecuteMove and the cursor slot events re-check two delayed hint arrows, and Loop
 * shows each arrow once a shared timer reaches three seconds. Playing an upgrade card sets
 * canMoveToNextTurn, and EndTurn removes every handler added along this path.
 */
using System.Collections;
using System.Collections.Generic;
using CardGame;
using UnityEngine;

public class Tutorial_Battle2_Turn1 : Tutorial_BattleTurn
{
	// Fields
	const int maxActionCards = 4;
	/// <summary>
	/// Seconds a pending hint arrow waits before Loop shows it.
	/// </summary>
	const float arrowTime = 3f;

	/// <summary>
	/// Seconds since an arrow check last reset the timer. Both arrows share it, so arming either
	/// arrow restarts the wait for the other.
	/// </summary>
	float currentTime;
	/// <summary>
	/// Set by CheckForDrawActionArrow, and cleared when the arrow shows, when something is slotted
	/// on the cursor, or in EndTurn.
	/// </summary>
	bool hasToShowDrawActionArrow;
	bool hasToShowEndTurnArrow;

	/// <summary>
	/// Created by ShowNewCardMessage and destroyed by OnNewCardMessageClose.
	/// </summary>
	NewCardMessageOverlay newCardMessageBox;

	// Constructor
	public Tutorial_Battle2_Turn1 () { }


	/// <summary>
	/// Gives the player an action pool of defence and attack upgrades and an attack pool of
	/// four-fuel cells. Gives the AI a similar action pool and an attack pool of four- and
	/// five-fuel cells. Then it fills both hands with fixed cards.
	/// </summary>
	public override void Create( RBScene battleScene, RBRobotMoveManager moveManager, RBRobot robot, RBRobot aiRobot )
	{
		base.Create( battleScene, moveManager, robot, aiRobot );

		// Cards player
		var actionPool = new RBPoolDeck( robot.robot, new List<RBCardType> { RBCardType.UpgradeDefence, RBCardType.UpgradeAttack } );
		var attackPool = new RBPoolDeck( robot.robot, new List<RBCardType> { RBCardType.FuelCell4 } );
		robot.actionDeck = new RBActionDeck( actionPool, attackPool );

		// Cards AI
		var defenceActionPool = new RBPoolDeck( aiRobot.robot, new List<RBCardType> { RBCardType.UpgradeAttack, RBCardType.UpgradeDefence } );
		var defenceAttackPool = new RBPoolDeck( aiRobot.robot, new List<RBCardType> { RBCardType.FuelCell4, RBCardType.FuelCell5 } );
		aiRobot.actionDeck = new RBActionDeck( defenceActionPool, defenceAttackPool );

		// The player starts with three defence upgrades, one below maxActionCards, so the
		// draw-arrow condition holds as soon as moves are enabled.
		for( int i = 0; i < 3; i++ )
		{
			RBActionCard card = (RBActionCard)robot.actionDeck.DrawByType( RBCardType.UpgradeDefence );
			robot.hand.AddCard( card );
		}

		// The AI hand gets three cards picked by type and fuel value: attack 4, defence 1, attack
		// 3.
		aiRobot.hand.AddCard( robot.actionDeck.DrawByTypeAndFuelValue( RBCardType.UpgradeAttack, 4 ) );
		aiRobot.hand.AddCard( robot.actionDeck.DrawByTypeAndFuelValue( RBCardType.UpgradeDefence, 1 ) );
		aiRobot.hand.AddCard( robot.actionDeck.DrawByTypeAndFuelValue( RBCardType.UpgradeAttack, 3 ) );
	}

	/// <summary>
	/// Time is counted only while an arrow is pending, and the draw arrow is checked first, so a
	/// pending end-turn arrow waits behind it. currentTime is not reset when the draw arrow shows.
	/// A pending end-turn arrow therefore appears on the next call: a value of 3.02, for example,
	/// already passes the 3-second check.
	/// </summary>
	public override void Loop( float deltaTime )
	{
		if( hasToShowDrawActionArrow )
		{
			currentTime += deltaTime;

			if( currentTime >= arrowTime )
			{
				hasToShowDrawActionArrow = false;
				ShowDrawActionArrow();
			}
		}
		else if( hasToShowEndTurnArrow )
		{
			currentTime += deltaTime;

			if( currentTime >= arrowTime )
			{
				hasToShowEndTurnArrow = false;
				ShowEndTurnArrow();
			}
		}
	}

	protected override void DoInit()
	{
		// Unsubscribed in EndTurn; on unpause it re-applies the valid move list.
		RBMessageBus.OnGamePause +=  HandleOnGamePause;

		// Override the normal turn start feedback
		ShowNewCardMessage();
	}

	/// <summary>
	/// Blocks all moves while the defend message is read. It then hooks move execution and the
	/// cursor slot events, which drive the hints for the rest of the turn.
	/// </summary>
	void ShowDefendMessage()
	{
		currentMoveListAction = CreateNoneValidMoveList;
		robot.Controller.moveManager.SetValidMoveList( retrieveValidMoveList() );

		string message = MonoSingleton<LocalizedTextDatabase>.Instance.Get( "rb_tutorial_2_1_defend_yourself" );
		List<string> messageList = new List<string> { message };

		battleScene.view.view.uiPanels.tutorialPopUpView.ShowMessage( messageList );
		// The handler removes itself in HandleOnDefendMessageEnd, which is where moves become
		// possible.
		battleScene.view.view.uiPanels.tutorialPopUpView.mainMessageBox.onMessageEnd += HandleOnDefendMessageEnd;
		battleScene.controller.cursor.SetActive( false );
		moveManager.OnExecuteMove += OnExecuteMove;
		battleScene.controller.cursor.slotView.OnSlotFilled += OnCursorSlotFilled;
		battleScene.controller.cursor.slotView.OnSlotEmptied += OnCursorSlotEmptied;
	}

	/// <summary>
	/// Shows the overlay with a defence upgrade card taken from the player's hand, which holds the
	/// three cards Create put there.
	/// </summary>
	void ShowNewCardMessage()
	{
		battleScene.controller.cursor.SetActive( false );

		string title = MonoSingleton<LocalizedTextDatabase>.Instance.Get( "rb_new_card_upgradeDefence_title" ).ToUpper();
		string description = MonoSingleton<LocalizedTextDatabase>.Instance.Get( "rb_new_card_upgradeDefence_desc" );
		description = MonoSingleton<LocalizedTextDatabase>.Instance.ToUpper( description );

		newCardMessageBox = UIMenu.IntantiateUIMenu<NewCardMessageOverlay>( MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase.newCardMessageOverlayPrefab );
		newCardMessageBox.OnEnd += OnNewCardMessageClose;
		newCardMessageBox.Init();
		RBActionCard card = (RBActionCard)robot.hand.RetrieveCardByType( RBCardType.UpgradeDefence );
		newCardMessageBox.ShowMessage( title, description, card, false );
	}

	/// <summary>
	/// Unhooks and destroys the overlay, then moves on to the defend message; this is the only
	/// caller of ShowDefendMessage.
	/// </summary>
	void OnNewCardMessageClose()
	{
		newCardMessageBox.OnEnd -= OnNewCardMessageClose;

		Object.Destroy( newCardMessageBox.gameObject );

		battleScene.controller.cursor.SetActive( true );

		ShowDefendMessage();
	}

	/// <summary>
	/// Removes the handlers added in DoInit and ShowDefendMessage and clears both pending arrows,
	/// so Loop stops counting. Removing a C# event handler that was never added has no effect, so
	/// this also works if the turn ends before the defend message.
	/// </summary>
	protected override void EndTurn()
	{
		moveManager.OnExecuteMove -= OnExecuteMove;
		battleScene.controller.cursor.slotView.OnSlotFilled -= OnCursorSlotFilled;
		battleScene.controller.cursor.slotView.OnSlotEmptied -= OnCursorSlotEmptied;
		RBMessageBus.OnGamePause -= HandleOnGamePause;
		hasToShowEndTurnArrow = false;
		hasToShowDrawActionArrow = false;

		battleScene.view.view.uiPanels.tutorialPopUpView.HideContextArrow();
	}

	/// <summary>
	/// After an unpause, re-applies the valid move list 0.05 s later, using a coroutine on the
	/// MonoBehaviourProxy singleton.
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
	/// Re-enables the cursor and HUD menu, switches to the draw-and-upgrade move list and starts
	/// the first draw-arrow wait.
	/// </summary>
	void HandleOnDefendMessageEnd()
	{
		battleScene.controller.cursor.SetActive( true );
		battleScene.view.view.gameHUDView.SetMenuActive( true );

		battleScene.view.view.uiPanels.tutorialPopUpView.mainMessageBox.onMessageEnd -= HandleOnDefendMessageEnd;
		battleScene.view.view.uiPanels.tutorialPopUpView.mainMessageBox.gameObject.SetActive( false );

		currentMoveListAction = moveList_DrawActionCardAndUpgrade;
		robot.Controller.moveManager.SetValidMoveList( retrieveValidMoveList() );

		CheckForDrawActionArrow();
	}

	/// <summary>
	/// Placing anything on the cursor cancels a pending or visible draw arrow; emptying the cursor
	/// runs the check again.
	/// </summary>
	void OnCursorSlotFilled( ISlottableView newSlottedObject )
	{
		hasToShowDrawActionArrow = false;
		battleScene.view.view.uiPanels.tutorialPopUpView.HideContextArrow();
	}

	void OnCursorSlotEmptied( ISlottableView newSlottedObject )
	{
		CheckForDrawActionArrow();
	}

	/// <summary>
	/// The arrow sits 1.25 world units above the new-card button and is converted to screen space
	/// with the battle camera.
	/// </summary>
	void ShowDrawActionArrow()
	{
		Vector3 wsPosition = battleScene.view.view.dock.cards.actionCards.newCardButton.transform.position + Vector3.up * 1.25f;
		Vector3 cameraPosition = ScreenDimension.WorldToScreenPosition( battleScene.view.view.camerasManager.battleCamera, wsPosition );
		battleScene.view.view.uiPanels.tutorialPopUpView.ShowContextArrow( cameraPosition );
	}

	/// <summary>
	/// A draw that brings the hand to maxActionCards while the defence circuit is still empty shows
	/// the build-up hint; for example, 3 cards plus one draw gives 4 with 0 slots filled. Any
	/// upgrade card play lets the tutorial advance. Arrows are re-checked after every move except
	/// ending the turn, and the valid move list is rebuilt after every move.
	/// </summary>
	void OnExecuteMove( RBMove move )
	{
		if( move.GetType() == typeof( RBDrawActionCardMove ) )
		{
			if( robot.hand.actionCards.Count >= maxActionCards && robot.defenceCircuit.NumFilledSlots == 0 )
			{
				ShowBuildUpDefenceMessage();
			}
		}
		else if( move.GetType() == typeof( RBUpgradeCardMove ) )
		{
			canMoveToNextTurn = true;
		}

		if( move.GetType() != typeof( RBEndTurnMove ) )
		{
			CheckForDrawActionArrow();
			CheckForEndTurnArrow();
		}

		currentMoveListAction = moveList_DrawActionCardAndUpgrade;
		robot.Controller.moveManager.SetValidMoveList( retrieveValidMoveList() );
	}

	/// <summary>
	/// Places the hint panel 0.75 below and 0.75 to the right of the defence circuit in world
	/// space, with its arrow pointing at the circuit itself. The cursor stays off until the panel
	/// is clicked.
	/// </summary>
	void ShowBuildUpDefenceMessage()
	{
		RBRobotSlotView slotView = battleScene.view.view.battlefield.RetrieveRobotSlotViewByRobotModel( robot );

		Vector3 worldPosition = slotView.UI.circuitView.defenceCircuit.transform.position;
		Vector3 panelWorldPosition = worldPosition.AddY( -0.75f ).AddX( 0.75f );

		Vector3 panelPosition = ScreenDimension.WorldToScreenPosition( battleScene.view.view.camerasManager.battleCamera, panelWorldPosition );
		Vector3 circuitPosition = ScreenDimension.WorldToScreenPosition( battleScene.view.view.camerasManager.battleCamera, worldPosition );

		string message = MonoSingleton<LocalizedTextDatabase>.Instance.Get( "rb_tutorial_2_1_buildup_defend" );

		battleScene.view.view.uiPanels.tutorialPopUpView.ShowContextMessage( panelPosition, message, true, circuitPosition, PopUpArrowPosition.UpLeft );
		battleScene.view.view.uiPanels.tutorialPopUpView.contextMessageBox.onClick += OnBuildUpDefenceMessageClosed;
		battleScene.controller.cursor.SetActive( false );
	}

	void OnBuildUpDefenceMessageClosed()
	{
		battleScene.controller.cursor.SetActive( true );
		battleScene.view.view.gameHUDView.SetMenuActive( true );

		battleScene.view.view.uiPanels.tutorialPopUpView.contextMessageBox.onClick -= OnBuildUpDefenceMessageClosed;
		battleScene.view.view.uiPanels.tutorialPopUpView.HideContextMessage();
	}

	/// <summary>
	/// Always hides the current arrow first. It restarts the 3-second wait only while the hand has
	/// fewer than maxActionCards and no defence slot is filled. For example, 3 cards and 0 filled
	/// slots arm the arrow, while 4 cards or one filled slot clear it.
	/// </summary>
	void CheckForDrawActionArrow()
	{
		battleScene.view.view.uiPanels.tutorialPopUpView.HideContextArrow();

		if( robot.hand.actionCards.Count < maxActionCards && robot.defenceCircuit.NumFilledSlots == 0 )
		{
			currentTime = 0f;
			hasToShowDrawActionArrow = true;
		}
		else
		{
			hasToShowDrawActionArrow = false;
		}
	}

	/// <summary>
	/// Also hides any arrow already on screen, then arms the end-turn arrow only when the player's
	/// energy is exactly 0.
	/// </summary>
	void CheckForEndTurnArrow()
	{
		battleScene.view.view.uiPanels.tutorialPopUpView.HideContextArrow();

		if( robot.Energy == 0 )
		{
			currentTime = 0f;
			hasToShowEndTurnArrow = true;
		}
		else
		{
			hasToShowEndTurnArrow = false;
		}
	}

	/// <summary>
	/// The arrow sits 1.5 world units above the end-turn button.
	/// </summary>
	void ShowEndTurnArrow()
	{
		Vector3 wsPosition = battleScene.view.view.dock.endTurnButton.transform.position + Vector3.up * 1.5f;
		Vector3 cameraPosition = ScreenDimension.WorldToScreenPosition( battleScene.view.view.camerasManager.battleCamera, wsPosition );
		battleScene.view.view.uiPanels.tutorialPopUpView.ShowContextArrow( cameraPosition );
	}

	/// <summary>
	/// Action-card draws are offered only below maxActionCards, so a hand of 4 removes them.
	/// Upgrades, re-upgrades and ending the turn are always offered, and null results from GetMoves
	/// are skipped.
	/// </summary>
	void moveList_DrawActionCardAndUpgrade()
	{
		robot.Controller.moveManager.RebuildMoves();

		if( robot.hand.actionCards.Count < maxActionCards )
		{
			RBMove[] drawActionMoves = moveManager.GetMoves<RBDrawActionCardMove>();

			if( drawActionMoves != null )
			{
				validMovesList.AddRange( drawActionMoves );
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
	/// The parameter hides the robot field, so every use here refers to the robot passed in. While
	/// the top attack slot is empty, the AI plays its highest-fuel attack upgrade there. The card
	/// is chosen when the delegate runs, not when the list is built.
	/// </summary>
	public override List<System.Func<RBMove>> RetrieveAICurrentTurnMoveList( RBRobot robot )
	{
		var moveList = new List<System.Func<RBMove>>();

		if( !robot.attackCircuit.topSlot.Filled )
		{
			moveList.Add( delegate
			{
				RBUpgradeAttackCard card = robot.hand.actionCards.RetrieveHighestFueldCardByType<RBUpgradeAttackCard>();
				return new RBUpgradeCardMove( robot.Controller, robot.attackCircuit.topSlot, card, 1 );
			} );
		}

		return moveList;
	}
}
