/*
 * Drives the idle gamepad cursor over the hand cards; cancelling, finishing a combo and switching
 * to the mouse all return here. Its interactable list holds only the dock's action cards, so the
 * inherited grid uses row 0 alone. Each frame it can show a help pop-up after a second without
 * movement and reacts to buttons: Action1 picks up the card and moves to the targeting state for
 * its card type if energy allows, LB starts a combo when allowed, and RT or LT start an attack.
 * Missing energy or an incomplete attack circuit produces an error pop-up instead of a state
 * change.
 */
using System;
using System.Collections.Generic;
using CardGame;
using UI;
using UnityEngine;

public class RBSelectCardCursorState : RBGamePadCursorSubState
{
    /// <summary>
    /// Cached in Enter so that Exit can switch off the same robot's arrow.
    /// </summary>
    private RBRobotSlotView robotSlotView;

    /// <summary>
    /// Seconds since the cursor last moved or a button was handled; the help pop-up waits for this
    /// to pass 1.
    /// </summary>
    private float currentCardTimer = 0f;

    /// <summary>
    /// Read from the save data on every Enter, so a changed setting takes effect the next time this
    /// state is entered.
    /// </summary>
    private bool isPopUpHelpEnabled;

    public RBSelectCardCursorState() : base()
    {
    }

    /// <summary>
    /// Hand cards are not given the Selectable outline in this state.
    /// </summary>
    protected override bool HighlightOutlines
    {
        get
        {
            return false;
        }
    }

    public override void Enter()
    {
        base.Enter();

        robotSlotView = context.scene.view.view.battlefield.RetrieveRobotSlotViewByRobotModel(context.currentRobot);
        robotSlotView.arrowView.SetArrowActive(true);

        // Re-enables the HUD menu that RBPlayCardCursorState disables on entry.
        context.scene.view.view.gameHUDView.SetMenuActive(true);

        isPopUpHelpEnabled = GameSaveManager.RetrieveBoolValue(GameSaveDataId.isPopUpHelpEnabled);
    }

    public override void Exit()
    {
        base.Exit();

        robotSlotView.arrowView.SetArrowActive(false);

        context.scene.view.view.dock.SetComboTagActive(false, false);

        currentCardTimer = 0f;

        RBMessageBus.DispatchOnHideInfoPopUp();

        context.currentRobot.TemporarySpendEnergy = 0;
    }

    public override void Reason()
    {
        base.Reason();

        // Accumulates every frame, including the first quarter second.
        currentCardTimer += Time.deltaTime;

        // The help pop-up needs the setting on, no tutorial and no combo tutorial running, and
        // more than one idle second. Once those hold, it is re-sent every frame until the timer is
        // reset.
        if (isPopUpHelpEnabled && !PersistentMonoSingleton<Main>.Instance.useTutorial && currentCardTimer > 1f && !context.scene.isInComboTutorial)
        {
            IInfoPopUpInteractable iPopUpInteractable = CurrentInteractable as IInfoPopUpInteractable;
            // Items that cannot show a pop-up, or have it switched off, hide any open pop-up
            // instead.
            if (iPopUpInteractable != null && iPopUpInteractable.isPopUpInteractable)
            {
                RBMessageBus.DispatchOnShowInfoPopUp(iPopUpInteractable, 0f);
            }
            else
            {
                RBMessageBus.DispatchOnHideInfoPopUp();
            }
        }

        // During the first quarter second, the energy preview is refreshed each frame. At exactly
        // 0.25, neither this branch nor the input block below runs.
        if (elapsedTimeInState < 0.25f)
        {
            ShowTemporaryEnergy(SelectedCardView);
        }

        if (elapsedTimeInState > 0.25f)
        {
            // Any left-stick or right-stick direction restarts the idle timer and hides the
            // pop-up.
            if (context.currentRobot.inputController.IsDirectionPressed() || context.currentRobot.inputController.IsRightStickDirectionPressed())
            {
                currentCardTimer = 0f;
                RBMessageBus.DispatchOnHideInfoPopUp();
            }

            if (context.currentRobot.inputController.GetButtonDown(InputController.ButtonName.Action1))
            {
                currentCardTimer = 0f;
                RBMessageBus.DispatchOnHideInfoPopUp();
                // heldInteractable is set before the type checks so the next state can read the
                // card. It stays set even when no state change follows.
                context.heldInteractable = CurrentInteractable;

                RBCardView rbcv = context.heldInteractable as RBCardView;
                if (rbcv != null)
                {
                    MonoSingleton<AudioManager>.Instance.PlaySFX(MonoSingleton<GeneralAudioDatabase>.Instance.PickUp, MonoSingleton<GeneralAudioDatabase>.Instance.PickUpLevel);
                    // Fires for every picked-up card, even if the energy check below then fails.
                    context.DispatchOnCardSelected((RBActionCard)rbcv.Card);

                    // The first matching card type wins, so the order of these checks matters.
                    // Each branch compares the robot's energy with that card type's cost; if
                    // energy is short, an error pop-up appears and the cursor stays here. A card
                    // matching none of these types changes nothing beyond the dispatch above.
                    if (rbcv.Card.IsUpgradeAttackCard())
                    {
                        if (CheckHasEnergyForMove(context.currentRobot.moveCostManager.RetrievePlayUpgradeAttackCardEnergyCost()))
                        {
                            context.stateMachine.ChangeState("RBUpgradeAttackCursorState");
                        }
                    }
                    else if (rbcv.Card.IsUpgradeDefenceCard())
                    {
                        if (CheckHasEnergyForMove(context.currentRobot.moveCostManager.RetrievePlayUpgradeDefenceCardEnergyCost()))
                        {
                            context.stateMachine.ChangeState("RBUpgradeDefenceCursorState");
                        }
                    }
                    else if (rbcv.Card.IsUpgradeEitherCard())
                    {
                        if (CheckHasEnergyForMove(context.currentRobot.moveCostManager.RetrievePlayUpgradeEitherCardEnergyCost()))
                        {
                            context.stateMachine.ChangeState("RBUpgradeEitherCursorState");
                        }
                    }
                    else if (rbcv.Card.IsHackCard())
                    {
                        if (CheckHasEnergyForMove(context.currentRobot.moveCostManager.PlayHackCardEnergyCost))
                        {
                            context.stateMachine.ChangeState("RBHackCursorState");
                        }
                    }
                    else if (rbcv.Card.IsGlitchCard())
                    {
                        if (CheckHasEnergyForMove(context.currentRobot.moveCostManager.PlayGlitchCardEnergyCost))
                        {
                            context.stateMachine.ChangeState("RBGlitchCursorState");
                        }
                    }
                    else if (rbcv.Card.IsSwapCard())
                    {
                        if (CheckHasEnergyForMove(context.currentRobot.moveCostManager.PlaySwapCardEnergyCost))
                        {
                            context.stateMachine.ChangeState("RBSwapCursorState");
                        }
                    }
                    else if (rbcv.Card.IsLockCard())
                    {
                        if (CheckHasEnergyForMove(context.currentRobot.moveCostManager.PlayLockCardEnergyCost))
                        {
                            context.stateMachine.ChangeState("RBLockCursorState");
                        }
                    }
                    else if (rbcv.Card.IsUberHackCard())
                    {
                        if (CheckHasEnergyForMove(context.currentRobot.moveCostManager.PlayUberHackCardEnergyCost))
                        {
                            context.stateMachine.ChangeState("RBUberHackCursorState");
                        }
                    }
                    else if (rbcv.Card.IsUberGlitchCard())
                    {
                        if (CheckHasEnergyForMove(context.currentRobot.moveCostManager.PlayUberGlitchCardEnergyCost))
                        {
                            context.stateMachine.ChangeState("RBUberGlitchCursorState");
                        }
                    }
                    else if (rbcv.Card.IsUberSwapCard())
                    {
                        if (CheckHasEnergyForMove(context.currentRobot.moveCostManager.PlayUberSwapCardEnergyCost))
                        {
                            context.stateMachine.ChangeState("RBUberSwapCursorState");
                        }
                    }
                    else if (rbcv.Card.IsUberLockCard())
                    {
                        if (CheckHasEnergyForMove(context.currentRobot.moveCostManager.PlayUberLockCardEnergyCost))
                        {
                            context.stateMachine.ChangeState("RBUberLockCursorState");
                        }
                    }
                    else if (rbcv.Card.IsEnergyCard())
                    {
                        if (CheckHasEnergyForMove(context.currentRobot.moveCostManager.PlayEnergyCardEnergyCost))
                        {
                            context.stateMachine.ChangeState("RBEnergyCursorState");
                        }
                    }
                    else if (rbcv.Card.IsDamageCard())
                    {
                        if (CheckHasEnergyForMove(context.currentRobot.moveCostManager.PlayDamageCardEnergyCost))
                        {
                            context.stateMachine.ChangeState("RBDamageCursorState");
                        }
                    }
                    else if (rbcv.Card.IsCashCard())
                    {
                        if (CheckHasEnergyForMove(context.currentRobot.moveCostManager.PlayCashCardEnergyCost))
                        {
                            context.stateMachine.ChangeState("RBCashCursorState");
                        }
                    }
                    else if (rbcv.Card.IsBoostCard())
                    {
                        if (CheckHasEnergyForMove(context.currentRobot.moveCostManager.PlayBoostCardEnergyCost))
                        {
                            context.stateMachine.ChangeState("RBBoostCursorState");
                        }
                    }
                }
            }

            // The combo path needs the controller's canCombo flag and a comboable card under the
            // cursor. If energy is short, the pop-up shows the combo cost instead.
            if (context.currentRobot.inputController.GetButtonDown(InputController.ButtonName.LB) && context.currentRobot.Controller.canCombo)
            {
                if (CanCurrentCardBeComboed())
                {
                    if (HasEnergyForCombo())
                    {
                        RBActionCard targetActionCard = (RBActionCard)SelectedCardView.Card;
                        // The move is looked up with the selected card as the starting card. If
                        // none is valid, nothing happens and no pop-up is shown.
                        RBComboMove cm = RBMoveManager.RetrieveValidComboMoveByFromCard(context.currentRobot.Controller, targetActionCard);
                        if (cm != null)
                        {
                            MonoSingleton<AudioManager>.Instance.PlaySFX(MonoSingleton<GeneralAudioDatabase>.Instance.PickUp, MonoSingleton<GeneralAudioDatabase>.Instance.PickUpLevel);
                            context.DispatchOnCardSelectedForCombo(targetActionCard);
                            context.heldInteractable = CurrentInteractable;
                            context.stateMachine.ChangeState("RBComboCardCursorState");
                        }
                    }
                    else
                    {
                        ShowNoEnergyErrorPopUp(context.currentRobot.moveCostManager.ComboEnergyCost);
                    }
                }
            }

            // When no attack move is valid, the circuit check comes first, so an incomplete
            // circuit is reported even when energy is also short. If both checks pass yet no move
            // exists, no pop-up appears.
            if (HasPressedAttackButton())
            {
                RBInitiateAttackMove attackMove = RBMoveManager.RetrieveValidAttackMove(context.currentRobot.Controller, true);
                if (attackMove != null)
                {
                    context.DispatchOnStartAttack();
                    context.currentRobot.Controller.moveManager.ExecuteMove(attackMove);
                }
                else
                {
                    int attackEnergy = context.currentRobot.moveCostManager.AttackEnergyCost;
                    if (!context.currentRobot.attackCircuit.IsComplete)
                    {
                        RBMessageBus.dispatchOnShowErrorPopUp(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_error_attack_circuit_incomplete"));
                    }
                    else if (context.currentRobot.Energy < attackEnergy)
                    {
                        ShowNoEnergyErrorPopUp(attackEnergy);
                    }
                }
            }
        }
    }

    /// <summary>
    /// RT and LT start the same attack.
    /// </summary>
    private bool HasPressedAttackButton()
    {
        bool fwdButton = context.currentRobot.inputController.GetButtonDown(InputController.ButtonName.RT);
        bool rwdButton = context.currentRobot.inputController.GetButtonDown(InputController.ButtonName.LT);

        return fwdButton || rwdButton;
    }

    /// <summary>
    /// Equal energy is enough: with 3 energy, a cost of 3 passes, while a cost of 4 shows the
    /// pop-up and returns false.
    /// </summary>
    private bool CheckHasEnergyForMove(int moveEnergy)
    {
        if (context.currentRobot.Energy >= moveEnergy)
        {
            return true;
        }

        ShowNoEnergyErrorPopUp(moveEnergy);

        return false;
    }

    /// <summary>
    /// Fills the #energy placeholder in the localized text with the cost, raises the robot's
    /// low-energy event and shows the text upper-cased.
    /// </summary>
    private void ShowNoEnergyErrorPopUp(int energy)
    {
        string s = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_error_no_energy");
        s = s.Replace("#energy", energy.ToString());
        context.currentRobot.DispatchOnLowEnergy();
        RBMessageBus.dispatchOnShowErrorPopUp(s.ToUpper());
    }

    protected override void RetrieveInteractableList()
    {
        RetrieveCardList();
    }

    /// <summary>
    /// Adds to the list HandleOnUpdate has just cleared, in dock order, which becomes the
    /// left-to-right column order.
    /// </summary>
    private void RetrieveCardList()
    {
        List<RBCardView> actionCardViewList = context.scene.view.view.dock.cards.actionCards.RetrieveCardViewList();
        foreach (RBCardView i in actionCardViewList)
        {
            context.interactableList.Add(i);
        }
    }

    /// <summary>
    /// False whenever the cursor is not on an action card.
    /// </summary>
    private bool CanCurrentCardBeComboed()
    {
        if (SelectedCardView != null)
        {
            return context.currentRobot.hand.CanComboCard(SelectedCardView.model);
        }

        return false;
    }

    private bool HasEnergyForCombo()
    {
        return context.currentRobot.Energy >= context.currentRobot.moveCostManager.ComboEnergyCost;
    }

    /// <summary>
    /// Restarts the idle timer so the pop-up waits another second for the new card. Also refreshes
    /// the energy preview and sets the dock's combo tag from whether the card can combo and whether
    /// energy covers it.
    /// </summary>
    protected override void OnCurrentInteractableChanged()
    {
        currentCardTimer = 0f;
        RBMessageBus.DispatchOnHideInfoPopUp();

        ShowTemporaryEnergy(SelectedCardView);
        context.scene.view.view.dock.SetComboTagActive(CanCurrentCardBeComboed(), HasEnergyForCombo());
    }

    /// <summary>
    /// Returns the cell at the old cursor position in the freshly built grid, so a refresh keeps
    /// the cursor in its column. Example: with the cursor on column 5, if the hand shrinks to four
    /// cards that cell is empty, null is returned and the cursor falls back to the first card at
    /// column 0.
    /// </summary>
    protected override ICursorInteractable RetrieveFirstInteractable()
    {
        return CurrentInteractable;
    }
}
