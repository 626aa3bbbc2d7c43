/*
 * Runs the second turn of the first tutorial battle, in which the player upgrades an attack card
 * and may then draw a card. DoInit shows an intro message and subscribes to move, cursor, gamepad
 * and pause events, and EndTurn removes those same subscriptions. Once the intro ends, the valid
 * moves are narrowed through currentMoveListAction, and CheckForActionArrow arms a timer that Loop
 * counts down before pointing at the upgrade card. Executing an upgrade move shows the filled
 * attack circuit message. Closing it leads either to a forced card draw or straight to the
 * end-turn arrow, and either path sets canMoveToNextTurn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CardGame;

public class Tutorial_Battle1_Turn2 : Tutorial_BattleTurn
{
	/// <summary>
	/// Delay in seconds before a pending arrow appears, measured in deltaTime units by Loop.
	/// </summary>
	private const float arrowTime = 3.0f;

	/// <summary>
	/// Single timer shared by both pending arrows, because Loop only advances one of them per
	/// frame.
	/// </summary>
	private float currentTime;
	private bool hasToShowPickActionArrow;
	private bool hasToShowEndTurnArrow;

	private RBRobotSlotView robotSlotView;

	public Tutorial_Battle1_Turn2 ()
	{
	}

	public override void Create (RBScene battleScene, RBRobotMoveManager moveManager, RBRobot robot, RBRobot aiRobot)
	{
		base.Create(battleScene, moveManager, robot, aiRobot);

		// The slot view is kept so ShowAttackCircuitComplete can read the attack circuit's
		// position on screen.
		robotSlotView = battleScene.view.view.battlefield.RetrieveRobotSlotViewByRobotModel(robot);
	}

	public override void Loop (float deltaTime)
	{
		// The else-if lets the pick arrow take priority, so the end-turn arrow waits while a pick
		// arrow is pending. Each flag is cleared as its arrow is shown, so an arrow appears once
		// per arming.
		if(hasToShowPickActionArrow)
		{
			currentTime += deltaTime;
			if(currentTime >= arrowTime)
			{
				hasToShowPickActionArrow = false;
				ShowPickUpUpgradeAttackArrow();
			}
		}
		else if(hasToShowEndTurnArrow)
		{
			currentTime += deltaTime;
			if(currentTime >= arrowTime)
			{
				hasToShowEndTurnArrow = false;
				ShowEndTurnArrow();
			}
		}
	}

	protected override void DoInit ()
	{
		// The AI robot's upper-cased name replaces the #robotName token in the localized text.
		string aiRobotName = aiRobot.robot.RobotName.ToUpper();
		string message = LocalizedTextDatabase.Instance.Get("rb_tutorial_1_2_complete_attack");
		message = message.Replace("#robotName", aiRobotName);

		List<string> messages = new List<string>(){message.ToUpper()};
		battleScene.view.view.uiPanels.tutorialPopUpView.ShowMessage(messages);
		battleScene.view.view.uiPanels.tutorialPopUpView.mainMessageBox.onMessageEnd += OnIntroMessageEnd;
		// The cursor stays disabled until OnIntroMessageEnd, so the player cannot act while the
		// intro is on screen.
		battleScene.controller.cursor.SetActive(false);

		moveManager.OnExecuteMove += OnExecuteMove;

		battleScene.controller.cursor.slotView.OnSlotFilled += OnCursorSlotFilled;
		battleScene.controller.cursor.slotView.OnSlotEmptied += OnCursorSlotEmptied;

		battleScene.controller.cursor.gamePadCursor.OnCardSelected += HandleOnCardSelected;
		battleScene.controller.cursor.gamePadCursor.OnCardCancelled += HandleOnCardCancelled;

		RBMessageBus.OnGamePause += HandleOnGamePause;
	}

	protected override void EndTurn ()
	{
		// Clearing the timer and both flags stops Loop from showing an arrow after the turn has
		// ended.
		currentTime = 0;
		hasToShowPickActionArrow = false;
		hasToShowEndTurnArrow = false;

		moveManager.OnExecuteMove -= OnExecuteMove;

		battleScene.controller.cursor.slotView.OnSlotFilled -= OnCursorSlotFilled;
		battleScene.controller.cursor.slotView.OnSlotEmptied -= OnCursorSlotEmptied;

		battleScene.controller.cursor.gamePadCursor.OnCardSelected -= HandleOnCardSelected;
		battleScene.controller.cursor.gamePadCursor.OnCardCancelled -= HandleOnCardCancelled;

		RBMessageBus.OnGamePause -= HandleOnGamePause;
	}

	private void OnIntroMessageEnd()
	{
		battleScene.controller.cursor.SetActive(true);
		battleScene.view.view.gameHUDView.SetMenuActive(true);
		// Unsubscribing here makes the handler fire only once per DoInit.
		battleScene.view.view.uiPanels.tutorialPopUpView.mainMessageBox.onMessageEnd -= OnIntroMessageEnd;
		battleScene.view.view.uiPanels.tutorialPopUpView.mainMessageBox.gameObject.SetActive(false);

		currentMoveListAction = moveList_DrawAndUpgradeAttackCard;

		// retrieveValidMoveList builds the list from the move-list method just chosen, so the
		// assignment above must come first.
		robot.Controller.moveManager.SetValidMoveList(retrieveValidMoveList());

		CheckForActionArrow();
	}

	private void HandleOnGamePause(bool isPause)
	{
		if(isPause)
		{
			HideArrow();
		}
		else
		{
			// On resume, CheckForActionArrow restarts the three-second wait instead of showing the
			// arrow at once.
			CheckForActionArrow();
		}
	}

	private void OnCursorSlotFilled(ISlottableView newSlottedObject)
	{
		// Filling the cursor slot or selecting a card counts as the player acting, so the pending
		// arrow is dropped. Emptying the slot or cancelling the card re-arms it.
		HideArrow();
	}

	private void OnCursorSlotEmptied(ISlottableView newSlottedObject)
	{
		CheckForActionArrow();
	}

	private void HandleOnCardSelected(RBActionCard actionCard)
	{
		HideArrow();
	}

	private void HandleOnCardCancelled()
	{
		CheckForActionArrow();
	}

	private void OnExecuteMove(RBMove move)
	{
		//we don't want to execute popup for end turn move. Move on for NEXT TURN POPUP
		if(move.GetType() == typeof(RBEndTurnMove))
		{
			return;
		}

		if(move.GetType() == typeof(RBUpgradeCardMove))
		{
			ShowAttackCircuitComplete();
		}

		CheckForActionArrow();
	}

	private void ShowPickUpUpgradeAttackArrow()
	{
		// The arrow is placed 1.25 world units above the upgrade attack card with the highest fuel
		// in the dock. It is then projected through the battle camera into screen space for the
		// pop-up view.
		RBCardView upgradeCardView = battleScene.view.view.dock.cards.actionCards.RetrieveHighestFueldCardByType<RBUpgradeAttackCardView>();

		Vector3 arrowWorldPosition = upgradeCardView.transform.position + Vector3.up * 1.25f;
		Vector3 arrowScreenPosition = ScreenDimension.WorldToScreenPosition(battleScene.view.view.camerasManager.battleCamera, arrowWorldPosition);

		battleScene.view.view.uiPanels.tutorialPopUpView.ShowContextArrow(arrowScreenPosition);
	}

	private void ShowAttackCircuitComplete()
	{
		Vector3 attackCircuitPosition = robotSlotView.UI.circuitView.attackCircuit.transform.position;
		// The message sits 0.75 units below and 0.5 units right of the attack circuit, while its
		// pointer aims at the circuit itself.
		Vector3 messageOffset = Vector3X.AddX(Vector3X.AddY(attackCircuitPosition, -0.75f), 0.5f);

		Vector3 messageScreenPosition = ScreenDimension.WorldToScreenPosition(battleScene.view.view.camerasManager.battleCamera, messageOffset);
		Vector3 boundsCenterWorldPosition = attackCircuitPosition;

		Vector3 pointerScreenPosition = ScreenDimension.WorldToScreenPosition(battleScene.view.view.camerasManager.battleCamera, boundsCenterWorldPosition);

		string attackCircuitComplete = LocalizedTextDatabase.Instance.Get("rb_tutorial_1_2_circuit_complete");
		// #attackStrength becomes the attack circuit's current fuel value.
		attackCircuitComplete = attackCircuitComplete.Replace("#attackStrength", robot.attackCircuit.FuelValue.ToString());

		battleScene.view.view.uiPanels.tutorialPopUpView.ShowContextMessage(messageScreenPosition, attackCircuitComplete.ToUpper(), true, pointerScreenPosition, PopUpArrowPosition.UpLeft);
		battleScene.view.view.uiPanels.tutorialPopUpView.contextMessageBox.onClick += OnAttackCircuitMessageClosed;
		// The cursor stays off until the player clicks the message, and
		// OnAttackCircuitMessageClosed turns it back on.
		battleScene.controller.cursor.SetActive(false);
	}

	private void ShowEndTurnArrow()
	{
		Vector3 arrowWorldPosition = battleScene.view.view.dock.endTurnButton.transform.position + Vector3.up * 1.5f;
		Vector3 arrowScreenPosition = ScreenDimension.WorldToScreenPosition(battleScene.view.view.camerasManager.battleCamera, arrowWorldPosition);

		battleScene.view.view.uiPanels.tutorialPopUpView.ShowContextArrow(arrowScreenPosition);
	}

	private void OnAttackCircuitMessageClosed()
	{
		battleScene.controller.cursor.SetActive(true);
		battleScene.view.view.gameHUDView.SetMenuActive(true);
		battleScene.view.view.uiPanels.tutorialPopUpView.contextMessageBox.onClick -= OnAttackCircuitMessageClosed;

		battleScene.view.view.uiPanels.tutorialPopUpView.HideContextMessage();

		// With energy left, the player is led to draw a card before ending the turn. At zero or
		// less, the turn may end right away.
		if(robot.Energy > 0)
		{
			MonoBehaviourProxy.Instance.StartCoroutine(ShowDrawCardMessageCoroutine());
		}
		else
		{
			hasToShowEndTurnArrow = true;
			canMoveToNextTurn = true;
		}
	}

	private IEnumerator ShowDrawCardMessageCoroutine()
	{
		// The 0.25 second pause is spent before the draw prompt appears.
		yield return new WaitForSeconds(0.25f);
			
		ShowDrawCardMessage();
	}

	private void ShowDrawCardMessage()
	{
		// The end-turn button stays disabled until OnActionCardDrawn, and the only valid moves are
		// draw moves, so drawing is the one way forward.
		battleScene.view.view.dock.endTurnButton.SetEnabled(false);

		Vector3 pointerWorldPosition = battleScene.view.view.dock.cards.actionCards.newCardButton.transform.position;
		Vector3 messageOffset = Vector3X.AddY(pointerWorldPosition, 1.0f);

		Vector3 messageScreenPosition = ScreenDimension.WorldToScreenPosition(battleScene.view.view.camerasManager.battleCamera, messageOffset);
		Vector3 boundsCenterWorldPosition = pointerWorldPosition;

		Vector3 pointerScreenPosition = ScreenDimension.WorldToScreenPosition(battleScene.view.view.camerasManager.battleCamera, boundsCenterWorldPosition);

		string message = LocalizedTextDatabase.Instance.RetrieveTextForGamePad("rb_tutorial_1_2_draw_card");
		// #energy becomes the energy cost of drawing an action card.
		message = message.Replace("#energy", robot.moveCostManager.DrawActionCardEnergyCost.ToString());

		battleScene.view.view.uiPanels.tutorialPopUpView.ShowContextMessage(messageScreenPosition, message, false, pointerScreenPosition, PopUpArrowPosition.Down);

		RBMessageBus.OnActionCardDrawn += OnActionCardDrawn;
		currentMoveListAction = moveList_DrawCard;
		
		robot.Controller.moveManager.SetValidMoveList(retrieveValidMoveList());
	}

	private void OnActionCardDrawn(RBRobot robot, RBActionCard actionCard)
	{
		// Removing the handler first keeps it a one-shot, even if more draws follow.
		RBMessageBus.OnActionCardDrawn -= OnActionCardDrawn;

		battleScene.view.view.uiPanels.tutorialPopUpView.HideContextMessage();

		hasToShowEndTurnArrow = true;
		canMoveToNextTurn = true;

		battleScene.view.view.dock.endTurnButton.SetEnabled(true);
	}

	private void CheckForActionArrow()
	{
		HideArrow();

		// The arrow is armed only when exactly one attack slot is filled and at least 2 energy
		// remain. For example, one filled slot with 3 energy arms it, while zero or two filled
		// slots do not.
		if(robot.attackCircuit.NumFilledSlots == 1 && robot.Energy >= 2)
		{
			currentTime = 0;
			hasToShowPickActionArrow = true;
		}
	}

	private void HideArrow()
	{
		// Along with hiding the arrow, this re-enables the cursor's action-token pop-up.
		battleScene.controller.cursor.SetPopUpTypeActive(InfoPopUpType.ActionToken, true);

		// Only the pick-arrow flag is cleared, so a pending end-turn arrow survives a hide.
		hasToShowPickActionArrow = false;
		battleScene.view.view.uiPanels.tutorialPopUpView.HideContextArrow();
	}

	private void moveList_DrawAndUpgradeAttackCard()
	{
		// The moves are rebuilt first so the GetMove and GetMoves lookups reflect the current
		// state. The null checks cover move types that have no current instances.
		robot.Controller.moveManager.RebuildMoves();

		RBMove[] drawCardMoves = moveManager.GetMoves<RBDrawCardMove>();
		if(drawCardMoves != null)
		{	
			validMovesList.AddRange(drawCardMoves);
		}

		RBMove[] upgradeCardMoves = moveManager.GetMoves<RBUpgradeCardMove>();
		if(upgradeCardMoves != null)
		{	
			validMovesList.AddRange(upgradeCardMoves);
		}
			
		RBMove[] reUpgradeCardMoves = moveManager.GetMoves<RBReUpgradeCardMove>();
		if(reUpgradeCardMoves != null)
		{	
			validMovesList.AddRange(reUpgradeCardMoves);
		}
			
		validMovesList.Add(moveManager.GetMove<RBInitiateAttackMove>());
		validMovesList.Add(moveManager.GetMove<RBEndTurnMove>());
	}

	private void moveList_DrawCard()
	{
		robot.Controller.moveManager.RebuildMoves();

		RBMove[] drawCardMoves = moveManager.GetMoves<RBDrawCardMove>();
		if(drawCardMoves != null)
		{	
			validMovesList.AddRange(drawCardMoves);
		}
	}

	/// <summary>
	/// Conditions are checked when the list is built, but each lambda creates its move only when
	/// invoked. A hand of 7 or more cards skips the draw step, and a filled bottom defence slot
	/// skips the upgrade step.
	/// </summary>
	public override List<System.Func<RBMove>> RetrieveAICurrentTurnMoveList (RBRobot robot)
	{
		List<System.Func<RBMove>> list = new List<System.Func<RBMove>>();

		if(robot.hand.actionCards.Count < 7)
		{
			list.Add(() => { return new RBDrawActionCardByTypeMove(robot.Controller, 1, RBCardType.UpgradeDefence);});
		}
		
		if(robot.defenceCircuit.bottomSlot.Filled == false)
		{
			list.Add(()=>
				{
					// The highest-fuel upgrade defence card is looked up at invocation time, so a
					// card drawn by the first move can be used here.
					RBUpgradeDefenceCard c = robot.hand.actionCards.RetrieveHighestFueldCardByType<RBUpgradeDefenceCard>();
					return new RBUpgradeCardMove(robot.Controller, robot.defenceCircuit.bottomSlot, c, 1, 1f);
				});
		}
		
		return list;
	}
}
