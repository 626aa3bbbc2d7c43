/*
 * Base for the states reached after a hand card is picked up, where the pad chooses a target for
 * that held card. Entering refreshes the targets through the subclass's
 * RetrieveMoveInteractableList. With no targets, an error pop-up is shown and control returns to
 * RBSelectCardCursorState; otherwise the held card is raised and outlined, the dock is marked as
 * holding a card, the menu is hidden and the card's energy is previewed. Pointing at another hand
 * card previews a combo with it, and Action1 performs that combo; switching to mouse input also
 * returns to card selection. Exit undoes the visual changes and clears all previews.
 */
using System;
using System.Collections.Generic;
using UI;
using UnityEngine;

public abstract class RBPlayCardCursorState : RBGamePadCursorSubState
{
    public override void Enter()
    {
        // base.Enter has already rebuilt the grid, so the count below reflects this card's
        // targets.
        base.Enter();

        // automatically exit back to select card state if there are no valid moves open
        if (context.interactableList.Count == 0)
        {
            RBMessageBus.dispatchOnShowErrorPopUp(GetNoMovesErrorMessage().ToUpper());
            context.stateMachine.ChangeState("RBSelectCardCursorState");
        }
        else
        {
            if (CurrentCardView != null)
            {
                CardGame.IContainsOutline i = CurrentCardView;
                i.OutlineRenderer.SetOutline(OutlinePresetName.ComboDropable);

                CurrentCardView.SetSpriteSortLayer(SpriteLayerName.Cursor);
                // Lifts the held card above the rest of the hand (local y 0.5, z -5); Exit returns
                // every dock card to y 0, z 0.
                CurrentCardView.transform.localPosition = CurrentCardView.transform.localPosition.SetY(0.5f).SetZ(-5f);
            }

            context.scene.view.view.dock.SetCardSelected(true);

            context.scene.view.view.gameHUDView.SetMenuActive(false);

            ShowTemporaryEnergy(CurrentCardView);
        }

        // Runs after either branch and after the held card's energy preview, so a preview for the
        // starting target can replace it.
        OnCurrentInteractableChanged();

        // Remove-then-add keeps one subscription; Exit drops the handler again.
        PersistentMonoSingleton<UIInputManager>.Instance.OnInputMethodChange -= HandleOnInputMethodChange;
        PersistentMonoSingleton<UIInputManager>.Instance.OnInputMethodChange += HandleOnInputMethodChange;
    }

    public override void Exit()
    {
        base.Exit();

        context.scene.view.view.dock.SetCardSelected(false);

        // Clears the energy preview set while aiming.
        context.currentRobot.TemporarySpendEnergy = 0;

        ClearSlotOutcomeValues();

        if (CurrentCardView != null)
        {
            CardGame.IContainsOutline i = CurrentCardView;
            i.OutlineRenderer.SetOutline(OutlinePresetName.Normal);

            CurrentCardView.SetSpriteSortLayer(SpriteLayerName.Default);
        }

        List<RBCardView> actionCardViewList = context.scene.view.view.dock.cards.actionCards.RetrieveCardViewList();
        foreach (RBCardView i in actionCardViewList)
        {
            i.EndShake();
            i.transform.localPosition = i.transform.localPosition.SetY(0).SetZ(0);
        }

        RBMessageBus.dispatchOnHideComboPopUp();

        if (PersistentMonoSingleton<UIInputManager>.Instance != null)
        {
            PersistentMonoSingleton<UIInputManager>.Instance.OnInputMethodChange -= HandleOnInputMethodChange;
        }
    }

    public override void Reason()
    {
        base.Reason();

        // Only a hand card under the cursor is handled here. Subclasses call this first and then
        // handle their own targets for the same button.
        if (elapsedTimeInState > 0.25f)
        {
            if (context.currentRobot.inputController.GetButtonDown(InputController.ButtonName.Action1))
            {
                RBCardView rbcvToCombo = CurrentInteractable as RBCardView;

                if (CurrentCardView != null && rbcvToCombo != null)
                {
                    // The combo runs only when the move manager returns a valid move for the held
                    // card and the targeted card; otherwise the press does nothing.
                    RBComboMove cm = RBMoveManager.RetrieveValidComboMove(context.currentRobot.Controller, CurrentCardView.Card, rbcvToCombo.Card, true);
                    if (cm != null)
                    {
                        context.currentRobot.Controller.moveManager.ExecuteMove(cm);
                        context.stateMachine.ChangeState("RBSelectCardCursorState");
                    }
                }
            }
        }
    }

    protected override void RetrieveInteractableList()
    {
        RetrieveMoveInteractableList();
    }

    protected abstract void RetrieveMoveInteractableList();

    /// <summary>
    /// When the cursor is on an action card, shows the combo result pop-up one unit above it and
    /// previews the combo's energy cost. On anything else, it clears the slot previews and hides
    /// the pop-up. Subclasses call this first and then add their own previews.
    /// </summary>
    protected override void OnCurrentInteractableChanged()
    {
        if (SelectedCardView != null)
        {
            RBActionCard fromActionCard = (RBActionCard)CurrentCardView.Card;
            RBActionCard toActionCard = (RBActionCard)SelectedCardView.Card;

            int burnDamage, combatDamage;
            Vector3 worldPosition = SelectedCardView.transform.position + Vector3.up * 1.0f;
            RBActionCard actionCard = RBComboManager.RetrieveComboActionCard(context.currentRobot.robot, fromActionCard, toActionCard, out burnDamage, out combatDamage);
            ComboPopUpData data = new ComboPopUpData(actionCard, context.currentRobot.moveCostManager.ComboEnergyCost, burnDamage, combatDamage, worldPosition);
            RBMessageBus.dispatchOnShowComboPopUp(data);

            int comboMoveEnergyCost = context.currentRobot.moveCostManager.ComboEnergyCost;
            Debug.Log("RBPlayCardCursorState OnCurrentInteractableChanged setting TemporarySpendEnergy");
            context.currentRobot.TemporarySpendEnergy = comboMoveEnergyCost;
        }
        else
        {
            ClearSlotOutcomeValues();

            RBMessageBus.dispatchOnHideComboPopUp();
        }
    }

    /// <summary>
    /// The card picked up in the select state, or null if the held item is not a card view.
    /// </summary>
    private RBCardView CurrentCardView
    {
        get
        {
            return context.heldInteractable as RBCardView;
        }
    }

    /// <summary>
    /// A switch to mouse input abandons the gamepad aim and returns to card selection.
    /// </summary>
    private void HandleOnInputMethodChange(InputMode inputMode)
    {
        if (inputMode == InputMode.Mouse)
        {
            context.stateMachine.ChangeState("RBSelectCardCursorState");

            return;
        }
    }

    /// <summary>
    /// Clears outcome previews on both robots' attack and defence slots and on their boost slots.
    /// The opponent's list is read with the same index, so it is walked only as far as the current
    /// robot's list is long.
    /// </summary>
    protected virtual void ClearSlotOutcomeValues()
    {
        List<RBCircuitLayoutSlot> attackAndDefenceSlotList = context.currentRobot.AttackAndDefenceSlotList;
        List<RBCircuitLayoutSlot> oppAttackAndDefenceSlotList = context.currentRobot.RetrieveOpponent().AttackAndDefenceSlotList;
        for (int i = 0; i < attackAndDefenceSlotList.Count; i++)
        {
            attackAndDefenceSlotList[i].ClearOutcomeValues();
            oppAttackAndDefenceSlotList[i].ClearOutcomeValues();
        }

        context.currentRobot.boostSlot.ClearOutcomeValues();
        context.currentRobot.RetrieveOpponent().boostSlot.ClearOutcomeValues();
    }

    /// <summary>
    /// Subclasses can supply a card-specific message; the caller upper-cases it.
    /// </summary>
    protected virtual string GetNoMovesErrorMessage()
    {
        return MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_no_moves_available");
    }
}
