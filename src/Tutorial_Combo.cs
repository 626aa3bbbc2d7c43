/*
 * Walks the user through making one combo from fromCard onto toCard. The constructor hides the
 * game HUD, stops the play state from checking for new cards and flags the scene as in the combo
 * tutorial. Init shows the intro messages and listens for a combo on the message bus. After the
 * messages, only the matching combo is allowed. Context pop-ups point first at fromCard and then
 * at toCard, driven by gamepad selection or mouse slot events. When the combo happens, closing
 * messages play, and when they end the HUD, card checks, input-mode switching and the robot's
 * moves are restored.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Tutorial_Combo
{
	RBScene scene;
	RBRobot robot;

	RBActionCard fromCard;
	RBActionCard toCard;
	RBActionCardView fromCardView;

	bool showIntro;

	public Tutorial_Combo (RBScene scene, RBRobot robot, RBActionCard fromCard, RBActionCard toCard, bool showIntro)
	{
		this.scene = scene;
		this.robot = robot;
		this.fromCard = fromCard;
		this.toCard = toCard;
		this.showIntro = showIntro;

		// dirty
		scene.view.view.gameHUDView.gameObject.SetActive (false);
		var playState = (RBPlayState)scene.model.StateMachine.GetState ("RBPlayState");
		playState.checkForNewCard = false;
		scene.isInComboTutorial = true;
	}

	public void Init ()
	{
		ShowDefenceTokenMessage (showIntro);

		RBMessageBus.OnActionCardComboed += HandleOnActionCardComboed;
	}

	/// <summary>
	/// The intro text is optional, while the defence-token and make-one texts are always shown. The
	/// cursor stays off until the message box reports its end.
	/// </summary>
	void ShowDefenceTokenMessage (bool showIntro)
	{
		string helpText1 = MonoSingleton<LocalizedTextDatabase>.Instance.Get ("rb_tutorial_combo_intro");
		string helpText2 = MonoSingleton<LocalizedTextDatabase>.Instance.Get ("rb_tutorial_combo_defence_token");
		string helpText3 = MonoSingleton<LocalizedTextDatabase>.Instance.Get ("rb_tutorial_combo_make_one");

		List<string> messageList;
		if (showIntro)
		{
			messageList = new List<string>{helpText1, helpText2, helpText3};
		}
		else
		{
			messageList = new List<string>{helpText2, helpText3};
		}
		scene.view.view.uiPanels.tutorialPopUpView.ShowMessage (messageList);
		scene.view.view.uiPanels.tutorialPopUpView.mainMessageBox.onMessageEnd += HandleOnDefenceTokenMessageEnd;


		scene.controller.cursor.SetActive (false);
	}

	void HandleOnDefenceTokenMessageEnd ()
	{
		scene.view.view.uiPanels.tutorialPopUpView.mainMessageBox.onMessageEnd -= HandleOnDefenceTokenMessageEnd;

		ShowPickUpFromCard ();
	}

	/// <summary>
	/// This runs again after a gamepad cancel or after the mouse-held card is dropped back in the
	/// dock. Input-mode switching stays locked until HandleOnCanComboMessageEnd, while only the
	/// handlers for the current mode are subscribed.
	/// </summary>
	void ShowPickUpFromCard ()
	{
		scene.controller.cursor.SetActive (true);


		// The user's valid moves are narrowed to the combo moves whose cards are exactly fromCard
		// and toCard.
		robot.Controller.moveManager.SetValidMoveList (RetrieveValidComboMoveList ());

		scene.view.view.uiPanels.tutorialPopUpView.HideContextMessage ();

		PersistentMonoSingleton<UIInputManager>.Instance.SetChangeInputModeEnabled (false);
		if (PersistentMonoSingleton<UIInputManager>.Instance.IsGamepadInputMode)
		{
			// gamepad
			MonoSingleton<MonoBehaviourProxy>.Instance.StartCoroutine (showPickUpFromCardMessage_Coroutine ());
			// Each call adds these two handlers. HandleOnCardCancelled removes both before calling
			// back here, so a cancel does not leave them doubled.
			scene.controller.cursor.gamePadCursor.OnCardSelectedForCombo += HandleOnCardSelectedForCombo;
			scene.controller.cursor.gamePadCursor.OnCardCancelled += HandleOnCardCancelled;
		}
		else
		{
			// mouse
			MonoSingleton<MonoBehaviourProxy>.Instance.StartCoroutine (showPickUpFromCardMessage_Coroutine ());
			scene.controller.cursor.slotView.OnSlotFilled += HandleOnCursorSlotFilled;

		}
	}

	/// <summary>
	/// Places the pop-up 1.5 world units toward the screen centre from toCard. A card at x = 2 gets
	/// its text at x = 0.5 with arrow position Right. A card at x = -2 gets its text at x = -0.5
	/// with arrow position Left. The arrow's target stays the card itself.
	/// </summary>
	void ShowDropOnToCard ()
	{
		var messageRelativePosition = PopUpArrowPosition.Right;
		RBCardView toCardView = scene.view.view.dock.cards.actionCards.RetrieveCardViewByModel (toCard);

		Vector3 cardPosition = toCardView.transform.position;
		Vector3 messagePosition = cardPosition;

		if (cardPosition.x > 0f)
		{
			messageRelativePosition = PopUpArrowPosition.Right;
			messagePosition = messagePosition.AddX (-1.5f);
		}
		else
		{
			messageRelativePosition = PopUpArrowPosition.Left;
			messagePosition = messagePosition.AddX (1.5f);
		}

		Vector3 screenPosition1 = ScreenDimension.WorldToScreenPosition (scene.view.view.camerasManager.battleCamera, messagePosition);
		Vector3 screenPosition2 = ScreenDimension.WorldToScreenPosition (scene.view.view.camerasManager.battleCamera, cardPosition);

		string message = MonoSingleton<LocalizedTextDatabase>.Instance.RetrieveTextForGamePad("rb_tutorial_combo_drop_token");

		scene.view.view.uiPanels.tutorialPopUpView.ShowContextMessage (screenPosition1, message, false, screenPosition2, messageRelativePosition);
	}

	/// <summary>
	/// The quarter-second wait comes before fromCard's view is looked up. If no view is found, no
	/// pop-up is shown. The text sits 1.5 units above the card, with the arrow pointing down at it.
	/// </summary>
	IEnumerator showPickUpFromCardMessage_Coroutine ()
	{
		yield return new WaitForSeconds(0.25f);
		RBCardView cardView = scene.view.view.dock.cards.actionCards.RetrieveCardViewByModel (fromCard);

		if (cardView != null)
		{
			Vector3 cardPosition = cardView.transform.position;
			Vector3 messagePosition = cardPosition.AddY (1.5f);

			Vector3 screenPosition1 = ScreenDimension.WorldToScreenPosition (scene.view.view.camerasManager.battleCamera, messagePosition);
			Vector3 screenPosition2 = ScreenDimension.WorldToScreenPosition (scene.view.view.camerasManager.battleCamera, cardPosition);

			string message = MonoSingleton<LocalizedTextDatabase>.Instance.RetrieveTextForGamePad("rb_tutorial_combo_pick_token");

			scene.view.view.uiPanels.tutorialPopUpView.ShowContextMessage (screenPosition1, message, false, screenPosition2, PopUpArrowPosition.Down);
		}
	}

	void HandleOnCardSelectedForCombo (RBActionCard actionCard)
	{
		if (actionCard == fromCard)
		{
			ShowDropOnToCard ();
		}
	}

	void HandleOnCardCancelled ()
	{
		scene.controller.cursor.gamePadCursor.OnCardSelectedForCombo -= HandleOnCardSelectedForCombo;
		scene.controller.cursor.gamePadCursor.OnCardCancelled -= HandleOnCardCancelled;

		ShowPickUpFromCard ();
	}

	/// <summary>
	/// Ignores an emptied cursor and any card other than fromCard. The cast expects whatever lands
	/// in the cursor slot to be an action card view. Once fromCard is picked up, the handler stops
	/// watching the cursor and watches where that card is dropped.
	/// </summary>
	void HandleOnCursorSlotFilled (CardGame.ISlottableView newSlottedObject)
	{
		if (newSlottedObject == null) return;

		fromCardView = (RBActionCardView)newSlottedObject;

		if (fromCardView.model == fromCard)
		{
			scene.controller.cursor.slotView.OnSlotFilled -= HandleOnCursorSlotFilled;
			fromCardView.OnSlotted += HandleOnCardSlotted;

			ShowDropOnToCard ();
		}
	}

	/// <summary>
	/// Dropping the card back into a dock slot restarts the pick-up prompt, which subscribes the
	/// cursor's slot event again. Drops into other slot types keep the handler waiting.
	/// </summary>
	void HandleOnCardSlotted (CardGame.ISlotView<CardGame.ISlottableView> enteredSlot)
	{
		if (enteredSlot.GetType() == typeof(DockLayoutSlotView))
		{
			fromCardView.OnSlotted -= HandleOnCardSlotted;

			ShowPickUpFromCard ();
		}
	}

	/// <summary>
	/// Reacts to any robot's combo without checking the robot or the cards. It removes the gamepad
	/// handlers and itself from the bus, so the closing sequence starts only once.
	/// </summary>
	void HandleOnActionCardComboed (RBRobot robot, RBActionCard actionCard)
	{
		scene.controller.cursor.gamePadCursor.OnCardSelectedForCombo -= HandleOnCardSelectedForCombo;
		scene.controller.cursor.gamePadCursor.OnCardCancelled -= HandleOnCardCancelled;

		RBMessageBus.OnActionCardComboed -= HandleOnActionCardComboed;

		scene.view.view.uiPanels.tutorialPopUpView.HideContextMessage ();

		MonoSingleton<MonoBehaviourProxy>.Instance.StartCoroutine (ShowCanComboMessage_coroutine ());
	}

	IEnumerator ShowCanComboMessage_coroutine ()
	{
		yield return new WaitForSeconds (0.5f);
		ShowCanComboMessage ();
	}

	void ShowCanComboMessage ()
	{
		string helpText1 = MonoSingleton<LocalizedTextDatabase>.Instance.Get ("rb_tutorial_combo_dual_token");
		string helpText2 = MonoSingleton<LocalizedTextDatabase>.Instance.Get ("rb_tutorial_combo_can_combo");

		List<string> messageList = new List<string>{helpText1, helpText2};
		scene.view.view.uiPanels.tutorialPopUpView.ShowMessage (messageList);
		scene.view.view.uiPanels.tutorialPopUpView.mainMessageBox.onMessageEnd += HandleOnCanComboMessageEnd;

		scene.controller.cursor.SetActive (false);
	}

	/// <summary>
	/// Undoes what the constructor and ShowPickUpFromCard changed. RebuildMoves runs after the
	/// combo-only move list was set, so the robot's moves are rebuilt.
	/// </summary>
	void HandleOnCanComboMessageEnd ()
	{
		scene.view.view.uiPanels.tutorialPopUpView.mainMessageBox.onMessageEnd -= HandleOnCanComboMessageEnd;

		scene.controller.cursor.SetActive (true);

		PersistentMonoSingleton<UIInputManager>.Instance.SetChangeInputModeEnabled (true);

		robot.Controller.moveManager.RebuildMoves ();

		// dirty
		scene.view.view.gameHUDView.gameObject.SetActive (true);
		scene.isInComboTutorial = false;
		var playState = (RBPlayState)scene.model.StateMachine.GetState ("RBPlayState");
		playState.checkForNewCard = true;
	}

	/// <summary>
	/// Keeps only the combo moves whose fromCard and toCard match the stored cards by reference. A
	/// null array or no match returns an empty list.
	/// </summary>
	List<RBMove> RetrieveValidComboMoveList ()
	{
		var validMovesList = new List<RBMove> ();

		RBMove[] comboMoveList = robot.Controller.moveManager.GetValidMoves<RBComboMove> ();
		if (comboMoveList != null)
		{
			for (int i=0; i < comboMoveList.Length; i++)
			{
				var comboMove = (RBComboMove)comboMoveList [i];

				if (comboMove.fromCard == fromCard && comboMove.toCard == toCard)
				{
					validMovesList.Add (comboMove);
				}
			}
		}

		return validMovesList;
	}
}
