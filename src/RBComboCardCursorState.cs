/*
 * Runs the gamepad cursor while the player picks a second action card to combine with a held card.
 * Enter brings the held card and its valid partner cards forward onto the cursor sort layer, hides
 * the HUD menu and subscribes to combo and input-mode events. Exit resets every dock action card,
 * restores the menu and clears the energy preview. Moving the cursor onto a partner shows a combo
 * popup and previews the combo energy cost. After a 0.25 second guard, Action1 executes a valid
 * combo and LB cancels; both, like a switch to the mouse, return to RBSelectCardCursorState.
 */
using System.Collections.Generic;
using UnityEngine;


public class RBComboCardCursorState : RBGamePadCursorSubState
{
    public RBComboCardCursorState()
    {
        
    }

    protected override bool HighlightOutlines { get { return true; } }

    public override void Enter()
    {
        base.Enter();

        // CurrentCardView is the held interactable seen as a card view; when something else is
        // held, the held-card styling is skipped.
        if (CurrentCardView != null)
        {
            ((CardGame.IContainsOutline)CurrentCardView).OutlineRenderer.SetOutline(OutlinePresetName.ComboDropable);
            CurrentCardView.SetSpriteSortLayer(SpriteLayerName.Cursor);
            // The held card is set to local Y 0.5 and Z -5, in front of the other cards; Exit puts
            // every dock card back at Y 0 and Z 0.
            CurrentCardView.transform.localPosition = Vector3X.SetZ(Vector3X.SetY(CurrentCardView.transform.localPosition, 0.5f), -5f);
        }

        context.scene.view.view.dock.SetCardSelected(true);

        context.scene.view.view.gameHUDView.SetMenuActive(false);

        // Partner cards only move to Z -5 and the cursor layer, and their Y stays as it was, so
        // only the held card is raised.
        foreach (RBCardView cardView in context.comboCardViewList)
        {
            cardView.transform.localPosition = Vector3X.SetZ(cardView.transform.localPosition, -5f);
            cardView.SetSpriteSortLayer(SpriteLayerName.Cursor);
        }

        // Removing the handlers before adding them keeps each one registered once, even if Enter
        // runs twice without an Exit in between.
        RBMessageBus.OnActionCardComboed -= OnActionCardComboed;
        PersistentMonoSingleton<UIInputManager>.Instance.OnInputMethodChange -= HandleOnInputMethodChange;

        RBMessageBus.OnActionCardComboed += OnActionCardComboed;
        PersistentMonoSingleton<UIInputManager>.Instance.OnInputMethodChange += HandleOnInputMethodChange;
    }

    public override void Exit()
    {
        base.Exit();

        context.scene.view.view.dock.SetCardSelected(false);

        context.scene.view.view.gameHUDView.SetMenuActive(true);

        // This clears the cost preview set in OnCurrentInteractableChanged, so a cancelled combo
        // leaves no pending energy shown.
        context.currentRobot.TemporarySpendEnergy = 0;

        if (CurrentCardView != null)
        {
            ((CardGame.IContainsOutline)CurrentCardView).OutlineRenderer.SetOutline(OutlinePresetName.Normal);
            CurrentCardView.SetSpriteSortLayer(SpriteLayerName.Default);
        }

        // The reset covers every action card in the dock, not just the ones Enter moved, so all of
        // them end at Y 0 and Z 0 on the default layer.
        List<RBCardView> cardViews = context.scene.view.view.dock.cards.actionCards.RetrieveCardViewList();

        foreach (RBCardView cardView in cardViews)
        {
            cardView.transform.localPosition = Vector3X.SetZ(Vector3X.SetY(cardView.transform.localPosition, 0f), 0f);
            cardView.SetSpriteSortLayer(SpriteLayerName.Default);
        }

        RBMessageBus.dispatchOnHideComboPopUp();

        RBMessageBus.OnActionCardComboed -= OnActionCardComboed;

        // The input manager instance is checked here before unsubscribing, so Exit still completes
        // when it is absent.
        if (PersistentMonoSingleton<UIInputManager>.Instance != null)
        {
            PersistentMonoSingleton<UIInputManager>.Instance.OnInputMethodChange -= HandleOnInputMethodChange;
        }
    }

    public override void Reason()
    {
        base.Reason();
            
        // Button presses count only after 0.25 seconds in this state; a press inside that window
        // does nothing.
        if (elapsedTimeInState > 0.25f)
        {
            if (PersistentMonoSingleton<UIInputManager>.Instance.inputController.GetButtonDown(InputController.ButtonName.Action1))
            {
                RBCardView currentCardView = CurrentInteractable as RBCardView;

                // CurrentCardView is the held card and currentCardView is the card under the
                // cursor; both must be card views.
                if (CurrentCardView != null && currentCardView != null)
                {
                    // This is the same validity call that RetrieveComboCardViewList used to build
                    // the targets. If it now returns null, nothing runs and the state is kept.
                    RBComboMove comboMove = RBMoveManager.RetrieveValidComboMove(context.currentRobot.Controller, CurrentCardView.Card, currentCardView.Card, true);

                    if (comboMove != null)
                    {
                        context.currentRobot.Controller.moveManager.ExecuteMove(comboMove);

                        context.stateMachine.ChangeState("RBSelectCardCursorState");
                    }

                }
            }
            
            // Cancel reads LB from the robot's own input controller, while Action1 above reads
            // from UIInputManager.
            if(context.currentRobot.inputController.GetButtonDown(InputController.ButtonName.LB))
            {
                context.DispatchOnCardCancelled();

                context.stateMachine.ChangeState("RBSelectCardCursorState");
            }
        }
    }

    protected override void RetrieveInteractableList()
    {
        RetrieveComboInteractableList();
    }

    protected override void OnCurrentInteractableChanged()
    {
        // SelectedCardView comes from the base class. Both it and the held card are cast to
        // RBActionCard, so both must be action cards.
        if (SelectedCardView != null)
        {
            RBActionCard cardModel = (RBActionCard)CurrentCardView.Card;
            RBActionCard selectedCardModel = (RBActionCard)SelectedCardView.Card;

            int order = 0, combo = 0;
            // The popup is anchored one world unit above the highlighted card.
            Vector3 position = SelectedCardView.transform.position + Vector3.up * 1f;

            // combo and order are filled by RetrieveComboActionCard and passed into the popup data
            // with the resulting card.
            RBActionCard comboedCardModel = RBComboManager.RetrieveComboActionCard(context.currentRobot.robot, cardModel, selectedCardModel, out combo, out order);

            ComboPopUpData data = new ComboPopUpData(comboedCardModel, context.currentRobot.moveCostManager.ComboEnergyCost, combo, order, position);

            RBMessageBus.dispatchOnShowComboPopUp(data);

            int energyCost = context.currentRobot.moveCostManager.ComboEnergyCost;

            // The same ComboEnergyCost shown in the popup becomes the temporary spend, which Exit
            // resets to 0.
            context.currentRobot.TemporarySpendEnergy = energyCost;
        }
        else
        {
            RBMessageBus.dispatchOnHideComboPopUp();
        }
    }

    /// <summary>
    /// Partners are appended to context.interactableList rather than replacing it, and are also
    /// kept in comboCardViewList for Enter's styling. With no held card, neither list changes.
    /// </summary>
    void RetrieveComboInteractableList()
    {
        if(CurrentCardView != null)
        {
            context.comboCardViewList = RBCursorHelper.RetrieveComboCardViewList(context.scene.view.view, context.currentRobot.Controller, CurrentCardView.Card);

            foreach(RBCardView cardView in context.comboCardViewList)
            {
                context.interactableList.Add(cardView);
            }
        }
    }

    RBCardView CurrentCardView
    {
        get
        {
            return context.heldInteractable as RBCardView;
        }
    }

    void HandleOnInputMethodChange(InputMode inputMode)
    {
        // When input switches to the mouse, gamepad combo selection is abandoned.
        if(inputMode == InputMode.Mouse)
        {
            context.stateMachine.ChangeState("RBSelectCardCursorState");
        }
    }

    void OnActionCardComboed(RBRobot robot, RBActionCard actionCard)
    {
        // After a combo, the held interactable becomes the dock view of the resulting card. The
        // robot argument is not used.
        RBCardView retrieveActionCard = context.scene.view.view.dock.cards.actionCards.RetrieveCardViewByModel(actionCard);


        context.heldInteractable = retrieveActionCard;
    }
}
