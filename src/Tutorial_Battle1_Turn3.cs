/*
 * Runs the third turn of the first tutorial battle, which teaches the player to start an attack.
 * DoInit first allows no moves, then shows an intro message with the cursor disabled. When the
 * intro ends, only the initiate-attack move is allowed, and one of two guides appears depending on
 * input mode. The gamepad path shows a single prompt that is removed when the attack starts. The
 * drag path moves from a start-drag prompt by the player's pedestal to a drop prompt by the AI's
 * pedestal, and restarts if the drop cannot start an attack. Executing an initiate-attack move
 * hides any remaining prompt.
 */
using System.Collections.Generic;
using UnityEngine;
using CardGame;

public class Tutorial_Battle1_Turn3 : Tutorial_BattleTurn
{
	private RBRobotSlotView robotSlotView;
	private RBRobotSlotView aiRobotSlotView;

	public Tutorial_Battle1_Turn3 ()
	{
	}

	public override void Create (RBScene battleScene, RBRobotMoveManager moveManager, RBRobot robot, RBRobot aiRobot)
	{
		base.Create(battleScene, moveManager, robot, aiRobot);
	}

	protected override void DoInit ()
	{
		robotSlotView = battleScene.view.view.battlefield.RetrieveRobotSlotViewByRobotModel(robot);
		aiRobotSlotView = battleScene.view.view.battlefield.RetrieveRobotSlotViewByRobotModel(aiRobot);

		// With no valid moves during the intro, the player cannot act before the guidance starts.
		currentMoveListAction = CreateNoneValidMoveList;
		
		robot.Controller.moveManager.SetValidMoveList(retrieveValidMoveList());

		string aiRobotName = aiRobot.robot.RobotName.ToUpper();
		string message = LocalizedTextDatabase.Instance.Get("rb_tutorial_1_3_attack_quickly");
		message = message.Replace("#robotName", aiRobotName);
		
		List<string> messages = new List<string>(){message.ToUpper()};
		battleScene.view.view.uiPanels.tutorialPopUpView.ShowMessage(messages);
		battleScene.view.view.uiPanels.tutorialPopUpView.mainMessageBox.onMessageEnd += OnIntroMessageEnd;

		moveManager.OnExecuteMove += OnExecuteMove;

		// The cursor stays disabled until OnIntroMessageEnd turns it back on.
		battleScene.controller.cursor.SetActive(false);
	}

	protected override void EndTurn ()
	{
		// Only the move subscription is removed here, because the cursor and gamepad handlers each
		// unsubscribe themselves when they fire.
		moveManager.OnExecuteMove -= OnExecuteMove;
	}

	private void OnIntroMessageEnd()
	{
		battleScene.controller.cursor.SetActive(true);
		battleScene.view.view.uiPanels.tutorialPopUpView.mainMessageBox.onMessageEnd -= OnIntroMessageEnd;
		battleScene.view.view.uiPanels.tutorialPopUpView.mainMessageBox.gameObject.SetActive(false);
		
		ShowAttackMessage();
	}

	private void ShowAttackMessage()
	{
		// Video capture mode forces the drag guide even when gamepad input is active.
		if(UIInputManager.Instance.IsGamepadInputMode && !GameConfig.isVideoCaptureMode)
		{
			ShowStartAttackMessage_GamePad();
		}
		else
		{
			ShowStartAttackDragMessage();
		}
	}

	private void ShowStartAttackMessage_GamePad()
	{
		currentMoveListAction = moveList_InitiateAttack;
		
		robot.Controller.moveManager.SetValidMoveList(retrieveValidMoveList());
		
		// The message is placed 0.5 units above the right arrow of the player's slot, and its
		// pointer aims at that arrow.
		Vector3 arrowWorldPosition = robotSlotView.arrowView.rightArrow.transform.position;
		Vector3 messageOffset = Vector3X.AddY(arrowWorldPosition, 0.5f);
		
		Vector3 messageScreenPosition = ScreenDimension.WorldToScreenPosition(battleScene.view.view.camerasManager.battleCamera, messageOffset);
		Vector3 pointerWorldPosition = arrowWorldPosition;
		
		Vector3 pointerScreenPosition = ScreenDimension.WorldToScreenPosition(battleScene.view.view.camerasManager.battleCamera, pointerWorldPosition);
		
		string message = LocalizedTextDatabase.Instance.RetrieveTextForGamePad("rb_tutorial_1_3_drag_attack");
		
		battleScene.view.view.uiPanels.tutorialPopUpView.ShowContextMessage(messageScreenPosition, message.ToUpper(), false, pointerScreenPosition, PopUpArrowPosition.Down);

		battleScene.controller.cursor.gamePadCursor.OnStartAttack += HandleOnStartAttack;
	}

	private void ShowStartAttackDragMessage()
	{
		currentMoveListAction = moveList_InitiateAttack;
		
		robot.Controller.moveManager.SetValidMoveList(retrieveValidMoveList());
		
		Vector3 pedestalWorldPosition = robotSlotView.pedestal.transform.position;
		// The message is placed 0.5 units right of the player's pedestal, and the pointer is 1.5
		// units above it, where the drag begins.
		Vector3 messageOffset = Vector3X.AddX(pedestalWorldPosition, 0.5f);
		Vector3 pointerOffset = Vector3X.AddY(pedestalWorldPosition, 1.5f);
		
		Vector3 messageScreenPosition = ScreenDimension.WorldToScreenPosition(battleScene.view.view.camerasManager.battleCamera, messageOffset);
		Vector3 pointerScreenPosition = ScreenDimension.WorldToScreenPosition(battleScene.view.view.camerasManager.battleCamera, pointerOffset);
		
		string message = LocalizedTextDatabase.Instance.Get("rb_tutorial_1_3_drag_attack");
		
		battleScene.view.view.uiPanels.tutorialPopUpView.ShowContextMessage(messageScreenPosition, message.ToUpper(), false, pointerScreenPosition, PopUpArrowPosition.UpLeft);
		battleScene.controller.cursor.OnStartAttackDrag += OnStartAttackDrag;
	}

	private void HandleOnStartAttack()
	{
		battleScene.controller.cursor.gamePadCursor.OnStartAttack -= HandleOnStartAttack;

		battleScene.view.view.uiPanels.tutorialPopUpView.HideContextMessage();
	}

	private void OnStartAttackDrag()
	{
		battleScene.controller.cursor.OnStartAttackDrag -= OnStartAttackDrag;
		
		ShowEndAttackDragMessage();
	}

	private void ShowEndAttackDragMessage()
	{
		// The same initiate-attack-only list is applied again before the drop prompt is shown.
		currentMoveListAction = moveList_InitiateAttack;
		
		robot.Controller.moveManager.SetValidMoveList(retrieveValidMoveList());
		
		Vector3 pedestalWorldPosition = aiRobotSlotView.pedestal.transform.position;
		// The drop prompt mirrors the start prompt, with the message 0.5 units left of the AI's
		// pedestal.
		Vector3 messageOffset = Vector3X.AddX(pedestalWorldPosition, -0.5f);
		Vector3 pointerOffset = Vector3X.AddY(pedestalWorldPosition, 1.5f);
		
		Vector3 messageScreenPosition = ScreenDimension.WorldToScreenPosition(battleScene.view.view.camerasManager.battleCamera, messageOffset);
		Vector3 pointerScreenPosition = ScreenDimension.WorldToScreenPosition(battleScene.view.view.camerasManager.battleCamera, pointerOffset);
		
		string message = LocalizedTextDatabase.Instance.Get("rb_tutorial_1_3_drop_attack");
		
		battleScene.view.view.uiPanels.tutorialPopUpView.ShowContextMessage(messageScreenPosition, message.ToUpper(), false, pointerScreenPosition, PopUpArrowPosition.UpRight);
		battleScene.controller.cursor.OnEndAttackDrag += OnEndAttackDrag;
	}

	private void OnEndAttackDrag(bool canStartAttack)
	{
		battleScene.controller.cursor.OnEndAttackDrag -= OnEndAttackDrag;
		
		// A drop that cannot start an attack leads back to ShowStartAttackDragMessage, which
		// subscribes OnStartAttackDrag again. The guide therefore repeats until a valid drop
		// happens.
		if(canStartAttack)
		{
			battleScene.view.view.uiPanels.tutorialPopUpView.HideContextMessage();
		}
		else
		{
			ShowStartAttackDragMessage();
		}
	}

	private void OnExecuteMove(RBMove move)
	{
		if(move.GetType() == typeof(RBInitiateAttackMove))
		{
			battleScene.view.view.uiPanels.tutorialPopUpView.HideContextMessage();
		}
	}

	private void moveList_InitiateAttack()
	{
		// Rebuilding first makes GetMove return the initiate-attack move for the current state.
		robot.Controller.moveManager.RebuildMoves();

		validMovesList.Add(moveManager.GetMove<RBInitiateAttackMove>());
	}

	public override List<System.Func<RBMove>> RetrieveAICurrentTurnMoveList (RBRobot robot)
	{
		List<System.Func<RBMove>> list = new List<System.Func<RBMove>>();

		// Unlike turn 2, the AI always draws an upgrade attack card and fills its bottom attack
		// slot, with no hand-size or slot check. The card is looked up only when the second lambda
		// runs, after the draw.
		list.Add(() => { return new RBDrawActionCardByTypeMove(robot.Controller, 1, RBCardType.UpgradeAttack);});

		list.Add(()=>
		{
			RBUpgradeAttackCard c = robot.hand.actionCards.RetrieveHighestFueldCardByType<RBUpgradeAttackCard>();
			return new RBUpgradeCardMove(robot.Controller, robot.attackCircuit.bottomSlot, c, 1, 1f);
		});

		return list;
	}
}
