/*
 * Scripts the first turn of the first tutorial battle as a chain of pop-ups, each opened from the
 * previous one's close event. Create gives both robots restricted decks and deals the player three
 * UpgradeAttack cards. DoInit then starts the chain: new-card overlay, ready message, energy
 * explanation, a prompt to pick up an attack upgrade card, a prompt to drop it on the attack
 * circuit, and a final energy message that lets the turn end. Handlers are added as a step begins
 * and removed as it finishes. Pausing drops the cursor handlers, and unpausing restarts the
 * pick-up prompt.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CardGame;
using UnityEngine;

public class Tutorial_Battle1_Turn1 : Tutorial_BattleTurn
{
	private RBRobotSlotView robotSlotView;

	private RBUpgradeAttackCardView upgradeAttackCardView;

	private NewCardMessageOverlay newCardMessageBox;

	public override void Create(RBScene battleScene, RBRobotMoveManager moveManager, RBRobot robot, RBRobot aiRobot)
	{
		base.Create(battleScene, moveManager, robot, aiRobot);
		// Player action cards come only from the three upgrade types, and fuel comes only from
		// FuelCell3.
		RBPoolDeck actionPool = new RBPoolDeck(robot.robot, new List<RBCardType>
		{
			RBCardType.UpgradeAttack,
			RBCardType.UpgradeDefence,
			RBCardType.UpgradeEither
		});
		RBPoolDeck fuelPool = new RBPoolDeck(robot.robot, new List<RBCardType> { RBCardType.FuelCell3 });
		robot.actionDeck = new RBActionDeck(actionPool, fuelPool);
		// The AI gets attack and defence upgrades, with FuelCell3 and FuelCell1 as fuel.
		RBPoolDeck aiActionPool = new RBPoolDeck(aiRobot.robot, new List<RBCardType>
		{
			RBCardType.UpgradeAttack,
			RBCardType.UpgradeDefence
		});
		RBPoolDeck aiFuelPool = new RBPoolDeck(aiRobot.robot, new List<RBCardType>
		{
			RBCardType.FuelCell3,
			RBCardType.FuelCell1
		});
		aiRobot.actionDeck = new RBActionDeck(aiActionPool, aiFuelPool);
		// Draws three UpgradeAttack cards into the hand, where ShowNewCardMessage later finds one
		// to display.
		for (int i = 0; i < 3; i++)
		{
			RBActionCard actionCard = robot.actionDeck.DrawByType(RBCardType.UpgradeAttack);
			robot.hand.AddCard(actionCard, 0);
		}
		// Kept for ShowDropOnAttackSlot, which aims the vignette at this slot's attack circuit.
		robotSlotView = battleScene.view.view.battlefield.RetrieveRobotSlotViewByRobotModel(robot);
	}

	protected override void DoInit()
	{
		ShowNewCardMessage();
	}

	/// <summary>
	/// Pausing removes the slot, select and cancel handlers. Unpausing waits 0.05 seconds in a
	/// coroutine on MonoBehaviourProxy and then shows the pick-up prompt again, which re-adds the
	/// handlers for the current input mode.
	/// </summary>
	private void HandleOnGamePause(bool isPause)
	{
		if (!isPause)
		{
			MonoSingleton<MonoBehaviourProxy>.Instance.StartCoroutine(ShowPickUpMessageOnPause());
			return;
		}
		battleScene.controller.cursor.slotView.OnSlotFilled -= OnCursorSlotFilled;
		battleScene.controller.cursor.gamePadCursor.OnCardSelected -= HandleOnCardSelected;
		battleScene.controller.cursor.gamePadCursor.OnCardCancelled -= HandleOnCardCancelled;
	}

	private IEnumerator ShowPickUpMessageOnPause()
	{
		yield return new WaitForSeconds(0.05f);
		ShowPickUpUpgradeAttack();
	}

	private void OnCursorSlotFilled(ISlottableView newSlottedObject)
	{
		// Only a card view whose exact type is RBUpgradeAttackCardView counts; other pickups leave
		// the handler in place. The picked view is remembered so that dropping it back can be seen
		// through OnSlotted.
		if (newSlottedObject != null && newSlottedObject.GetType() == typeof(RBUpgradeAttackCardView))
		{
			battleScene.controller.cursor.slotView.OnSlotFilled -= OnCursorSlotFilled;
			upgradeAttackCardView = (RBUpgradeAttackCardView)newSlottedObject;
			upgradeAttackCardView.OnSlotted += OnUpgradeAttackCardSlotted;
			ShowDropOnAttackSlot();
		}
	}

	private void OnUpgradeAttackCardSlotted(ISlotView<ISlottableView> _enteredSlot)
	{
		// Dropped back into the dock: this view's listener is removed, and the pick-up prompt
		// shows again and re-adds OnCursorSlotFilled.
		if (_enteredSlot.GetType() == typeof(DockLayoutSlotView))
		{
			upgradeAttackCardView.OnSlotted -= OnUpgradeAttackCardSlotted;
			ShowPickUpUpgradeAttack();
		}
	}

	private void OnExecuteMove_HandleDropOnAttackSlot(RBMove move)
	{
		// Only an executed RBUpgradeCardMove, matched by exact type, finishes the step. It removes
		// the drop, move, gamepad and pause handlers, so later moves and pauses no longer reach
		// this step.
		if (move.GetType() == typeof(RBUpgradeCardMove))
		{
			if (upgradeAttackCardView != null)
			{
				upgradeAttackCardView.OnSlotted -= OnUpgradeAttackCardSlotted;
			}
			moveManager.OnExecuteMove -= OnExecuteMove_HandleDropOnAttackSlot;
			battleScene.controller.cursor.gamePadCursor.OnCardSelected -= HandleOnCardSelected;
			battleScene.controller.cursor.gamePadCursor.OnCardCancelled -= HandleOnCardCancelled;
			RBMessageBus.OnGamePause -= HandleOnGamePause;
			battleScene.view.view.uiPanels.tutorialPopUpView.HideContextVignette();
			ShowUsedEnergyMessage();
		}
	}

	private void HandleOnCardSelected(RBActionCard actionCard)
	{
		// On the gamepad path, selecting any card moves the vignette to the attack circuit.
		ShowDropOnAttackSlot();
	}

	private void HandleOnCardCancelled()
	{
		// Both gamepad handlers are removed before ShowPickUpUpgradeAttack adds them back, which
		// keeps one subscription each.
		battleScene.controller.cursor.gamePadCursor.OnCardSelected -= HandleOnCardSelected;
		battleScene.controller.cursor.gamePadCursor.OnCardCancelled -= HandleOnCardCancelled;
		ShowPickUpUpgradeAttack();
	}

	private void ShowNewCardMessage()
	{
		// The cursor stays off while the overlay is open and is turned back on in
		// OnNewCardMessageClose.
		battleScene.controller.cursor.SetActive(false);
		string message_title = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_new_card_upgradeAttack_title").ToUpper();
		string message_text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_new_card_upgradeAttack_desc");
		message_text = MonoSingleton<LocalizedTextDatabase>.Instance.ToUpper(message_text);
		newCardMessageBox = UIMenu.IntantiateUIMenu<NewCardMessageOverlay>(MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase.newCardMessageOverlayPrefab);
		newCardMessageBox.OnEnd += OnNewCardMessageClose;
		newCardMessageBox.Init();
		RBActionCard card = (RBActionCard)robot.hand.RetrieveCardByType(RBCardType.UpgradeAttack);
		newCardMessageBox.ShowMessage(message_title, message_text, card, false);
	}

	private void OnNewCardMessageClose()
	{
		newCardMessageBox.OnEnd -= OnNewCardMessageClose;
		UnityEngine.Object.Destroy(newCardMessageBox.gameObject);
		battleScene.controller.cursor.SetActive(true);
		ShowReadyMessage();
	}

	private void ShowReadyMessage()
	{
		string robotName = aiRobot.robot.RobotName;
		// The #robotName placeholder takes the AI robot's name. The cursor is off until the energy
		// message is clicked.
		string item = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_tutorial_1_1_ready").Replace("#robotName", robotName);
		List<string> messageList = new List<string> { item };
		battleScene.view.view.uiPanels.tutorialPopUpView.ShowMessage(messageList);
		battleScene.view.view.uiPanels.tutorialPopUpView.mainMessageBox.onMessageEnd += OnReadyMessageEnd;
		battleScene.controller.cursor.SetActive(false);
	}

	private void OnReadyMessageEnd()
	{
		battleScene.view.view.uiPanels.tutorialPopUpView.mainMessageBox.onMessageEnd -= OnReadyMessageEnd;
		ShowLimitedEnergy();
	}

	private void ShowLimitedEnergy()
	{
		Vector3 position = battleScene.view.view.dock.energyWheel.transform.position;
		// The message box sits 1 unit up and 0.5 units right of the energy wheel, and the arrow
		// points at the wheel itself. Both positions are converted with the battle camera.
		Vector3 position2 = position.AddY(1f).AddX(0.5f);
		Vector3 message_screenPos = ScreenDimension.WorldToScreenPosition(battleScene.view.view.camerasManager.battleCamera, position2);
		Vector3 arrow_screenPos = ScreenDimension.WorldToScreenPosition(battleScene.view.view.camerasManager.battleCamera, position);
		string item = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_tutorial_1_1_limited_energy");
		// The #energy placeholder in the second message is filled with the literal 6.
		string item2 = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_tutorial_1_1_limited_energy_b").Replace("#energy", 6.ToString());
		List<string> messageList = new List<string> { item, item2 };
		battleScene.view.view.uiPanels.tutorialPopUpView.ShowContextMessage(message_screenPos, messageList, true, arrow_screenPos, PopUpArrowPosition.DownLeft);
		battleScene.view.view.uiPanels.tutorialPopUpView.contextMessageBox.onClick += OnLimitedEnergyMessageEnd;
	}

	private void OnLimitedEnergyMessageEnd()
	{
		battleScene.view.view.uiPanels.tutorialPopUpView.contextMessageBox.onClick -= OnLimitedEnergyMessageEnd;
		battleScene.controller.cursor.SetActive(true);
		battleScene.view.view.gameHUDView.SetMenuActive(true);
		// From here until the upgrade move runs, pauses and unpauses go through HandleOnGamePause.
		RBMessageBus.OnGamePause += HandleOnGamePause;
		ShowPickUpUpgradeAttack();
	}

	private void ShowPickUpUpgradeAttack()
	{
		// Points currentMoveListAction at moveList_UpgradeAttackCard before the valid move list is
		// set from retrieveValidMoveList.
		currentMoveListAction = moveList_UpgradeAttackCard;
		robot.Controller.moveManager.SetValidMoveList(retrieveValidMoveList());
		battleScene.view.view.uiPanels.tutorialPopUpView.HideContextMessage();
		// Both input modes show the same vignette. Gamepad mode listens for card select and
		// cancel, and mouse mode listens for the cursor's slot being filled.
		if (PersistentMonoSingleton<UIInputManager>.Instance.IsGamepadInputMode)
		{
			MonoSingleton<MonoBehaviourProxy>.Instance.StartCoroutine(showPickUpUpgradeAttackMessage_Coroutine());
			battleScene.controller.cursor.gamePadCursor.OnCardSelected += HandleOnCardSelected;
			battleScene.controller.cursor.gamePadCursor.OnCardCancelled += HandleOnCardCancelled;
		}
		else
		{
			MonoSingleton<MonoBehaviourProxy>.Instance.StartCoroutine(showPickUpUpgradeAttackMessage_Coroutine());
			battleScene.controller.cursor.slotView.OnSlotFilled += OnCursorSlotFilled;
		}
	}

	private IEnumerator showPickUpUpgradeAttackMessage_Coroutine()
	{
		// After a 0.25 second wait, the vignette is placed over the dock's attack upgrade card
		// with the highest fuel.
		yield return new WaitForSeconds(0.25f);
		RBCardView cardView = battleScene.view.view.dock.cards.actionCards.RetrieveHighestFueldCardByType<RBUpgradeAttackCardView>();
		Vector3 cardPosition = cardView.transform.position;
		Vector3 vignettePosition = ScreenDimension.WorldToScreenPosition(battleScene.view.view.camerasManager.battleCamera, cardPosition);
		battleScene.view.view.uiPanels.tutorialPopUpView.ShowContextVignette(vignettePosition, false);
	}

	private void ShowDropOnAttackSlot()
	{
		Vector3 position = robotSlotView.UI.circuitView.attackCircuit.transform.position;
		Vector3 vignettePosition = ScreenDimension.WorldToScreenPosition(battleScene.view.view.camerasManager.battleCamera, position);
		battleScene.view.view.uiPanels.tutorialPopUpView.ShowContextVignette(vignettePosition, false);
		// Runs again on each card selection, so the move handler is removed before it is added.
		moveManager.OnExecuteMove -= OnExecuteMove_HandleDropOnAttackSlot;
		moveManager.OnExecuteMove += OnExecuteMove_HandleDropOnAttackSlot;
	}

	private void ShowUsedEnergyMessage()
	{
		// Uses the same offsets as ShowLimitedEnergy, with #energy set to the literal 1. The
		// cursor stays off until the message is clicked.
		battleScene.view.view.uiPanels.tutorialPopUpView.HideContextVignette();
		Vector3 position = battleScene.view.view.dock.energyWheel.transform.position;
		Vector3 position2 = position.AddY(1f).AddX(0.5f);
		Vector3 message_screenPos = ScreenDimension.WorldToScreenPosition(battleScene.view.view.camerasManager.battleCamera, position2);
		Vector3 arrow_screenPos = ScreenDimension.WorldToScreenPosition(battleScene.view.view.camerasManager.battleCamera, position);
		string message = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_tutorial_1_1_energy").Replace("#energy", 1.ToString());
		battleScene.view.view.uiPanels.tutorialPopUpView.ShowContextMessage(message_screenPos, message, true, arrow_screenPos, PopUpArrowPosition.DownLeft);
		battleScene.view.view.uiPanels.tutorialPopUpView.contextMessageBox.onClick += HandleOnUsedEnergyMessageClosed;
		battleScene.controller.cursor.SetActive(false);
	}

	private void HandleOnUsedEnergyMessageClosed()
	{
		battleScene.controller.cursor.SetActive(true);
		battleScene.controller.cursor.SetPopUpTypeActive(InfoPopUpType.ActionToken, true);
		battleScene.view.view.uiPanels.tutorialPopUpView.contextMessageBox.onClick -= HandleOnUsedEnergyMessageClosed;
		battleScene.view.view.uiPanels.tutorialPopUpView.HideContextMessage();
		// canMoveToNextTurn lets the turn end. The end-turn text comes from RetrieveTextForGamePad
		// and is shown with a delay of 0.
		canMoveToNextTurn = true;
		string text = MonoSingleton<LocalizedTextDatabase>.Instance.RetrieveTextForGamePad("rb_tutorial_1_1_no_energy");
		ShowEndTurnMessage(text, 0f);
	}

	private void moveList_DrawActionCard()
	{
		// Each move list builder rebuilds the robot's moves, then appends the requested move types
		// to validMovesList and skips a null result.
		robot.Controller.moveManager.RebuildMoves();
		RBMove[] moves = moveManager.GetMoves<RBDrawActionCardMove>();
		if (moves != null)
		{
			validMovesList.AddRange(moves);
		}
	}

	private void moveList_UpgradeAttackCard()
	{
		robot.Controller.moveManager.RebuildMoves();
		RBMove[] moves = moveManager.GetMoves<RBUpgradeCardMove>();
		if (moves != null)
		{
			validMovesList.AddRange(moves);
		}
		RBMove[] moves2 = moveManager.GetMoves<RBReUpgradeCardMove>();
		if (moves2 != null)
		{
			validMovesList.AddRange(moves2);
		}
	}

	public override List<Func<RBMove>> RetrieveAICurrentTurnMoveList(RBRobot robot)
	{
		// The AI draws one UpgradeAttack card and two UpgradeDefence cards, then plays an attack
		// upgrade into its attack circuit's top slot. The lambdas use the robot parameter, not the
		// field of the same name.
		return new List<Func<RBMove>>
		{
			() => new RBDrawActionCardByTypeMove(robot.Controller, 1, RBCardType.UpgradeAttack),
			() => new RBDrawActionCardByTypeMove(robot.Controller, 1, RBCardType.UpgradeDefence),
			() => new RBDrawActionCardByTypeMove(robot.Controller, 1, RBCardType.UpgradeDefence),
			delegate
			{
				// The card is looked up only when this delegate is invoked, and it is the first
				// fuelable UpgradeAttack card in the AI's hand.
				RBUpgradeAttackCard upgradeAttackCard = robot.hand.actionCards.GetFuelableCards<RBUpgradeAttackCard>(true)[0];
				return new RBUpgradeCardMove(robot.Controller, robot.attackCircuit.topSlot, upgradeAttackCard, 1, 1f);
			}
		};
	}
}
