/*
 * Abstract base for holding an upgrade card. Targets come from the upgrade slot list, and a
 * hovered filled circuit slot previews its outcome with the card's fuel value. A hit yields an
 * upgrade move when one exists, otherwise a reupgrade move. When the inherited error check finds
 * nothing, GetMoveErrorFromHit tests circuit slot, boost slot and hovered card in that order;
 * subclasses layer their attack or defence slot rule on top.
 */
using CardGame;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public abstract class RBPlayHoldingRBUpgradeCardCursorState : RBPlayHoldingRBActionCardCursorState
{
    protected RBPlayHoldingRBUpgradeCardCursorState()
    {
    }

    /// <summary>
    /// Casts the held interactable with as, so it is null for a view that is not an
    /// RBUpgradeCardView.
    /// </summary>
    public RBUpgradeCardView CardView
    {
        get
        {
            return context.heldInteractable as RBUpgradeCardView;
        }
    }

    protected override List<ICursorInteractable> RetrieveInteractableList()
    {
        return RBCursorHelper.RetrieveUpgradeSlotList(gameView, context.owner, CardView.Card);
    }

    /// <summary>
    /// Only filled circuit slots that are not boost slots show the fuel preview; empty slots and
    /// boost slots are left as they are.
    /// </summary>
    protected override void UpdateCircuitSlotAnimationFromHit(RaycastResult hit, bool show)
    {
        var circuitSlot = GetCircuitSlotViewFromHit(hit);
        if (circuitSlot != null && circuitSlot.model.Filled && !circuitSlot.IsTypeOf<RBBoostSlotView>()) {
            var fuelValue = RBCardExtension.GetFuelValue(this.Card.model);
            circuitSlot.model.UpdateOutcomeValue(fuelValue, show);
        }
    }

    /// <summary>
    /// Both lookups run on every call; a plain upgrade wins over a reupgrade when both are valid.
    /// </summary>
    public override RBMove GetValidMoveFromHit(RaycastResult hit, bool checkEnergy)
    {
        var circuitSlot = GetCircuitSlotFromHit(hit);
        var upgradeMove = RBMoveManager.RetrieveValidUpgradeMove(context.owner, circuitSlot, CardView.Card, checkEnergy);
        var reupgradeMove = RBMoveManager.RetrieveValidReupgradeMove(context.owner, circuitSlot, CardView.Card, checkEnergy);

        if (upgradeMove != null) { return upgradeMove; }
        if (reupgradeMove != null) { return reupgradeMove; }
        return null;
    }

    /// <summary>
    /// Each helper leaves an empty string when it has no objection, which lets the chain move on;
    /// any boost slot always produces a message.
    /// </summary>
    protected override string GetMoveErrorFromHit(RaycastResult _hit)
    {
        var baseError = base.GetMoveErrorFromHit(_hit);
        if (baseError == string.Empty)
        {
            var errorMessage = string.Empty;

            var circuitSlot = GetCircuitSlotViewFromHit(_hit);
            if (circuitSlot != null) { GetMoveErrorFromSlotView(circuitSlot, out errorMessage); }
            if (errorMessage != string.Empty) {
                
                return errorMessage; 
            }

            var boosterSlot = GetBoostSlotViewFromHit(_hit);
            if (boosterSlot != null) { GetMoveErrorFromBoostSlotView(boosterSlot, out errorMessage); }
            if (errorMessage != string.Empty) {
                
                return errorMessage;
            }

            var actionCard = GetActionCardFromHit(_hit);
            if (actionCard != null) { GetMoveErrorFromCard(actionCard, out errorMessage); }
            if (errorMessage != string.Empty) {
                
                return errorMessage;
            }

        } else
        {
            return baseError;
        }

        return string.Empty;
    }

    /// <summary>
    /// Upgrades may not go into the enemy's circuit slots.
    /// </summary>
    private void GetMoveErrorFromSlotView(RBCircuitLayoutSlotView slotView, out string errorMessage)
    {
        errorMessage = string.Empty;
        if (slotView.robotSlotView.robot.model != context.owner.model) {
            errorMessage = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_error_upgrade_enemy_slot");
        }
    }

    /// <summary>
    /// A boost slot always fails: an enemy one gives the enemy-slot message, the owner's own gives
    /// the boost-slot message.
    /// </summary>
    private void GetMoveErrorFromBoostSlotView(RBBoostSlotView boostSlotView, out string errorMessage)
    {
        errorMessage = string.Empty;
        if (boostSlotView.robotSlotView.robot.model != context.owner.model)
        {
            errorMessage = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_error_upgrade_enemy_slot");
        } else
        {
            errorMessage = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_error_upgrade_boost_slot");
        }
    }

    /// <summary>
    /// An attack and a defence upgrade cannot combo, and an either-type upgrade on either side
    /// gives its own message. The non-upgrade test runs last and overwrites any earlier result,
    /// e.g. holding an either-type card over a non-upgrade card ends with the different-type
    /// message.
    /// </summary>
    private void GetMoveErrorFromCard(RBCard card, out string errorMessage)
    {
        errorMessage = string.Empty;
        if ((card.IsUpgradeAttackCard() && CardView.model.IsUpgradeDefenceCard()) ||
            (card.IsUpgradeDefenceCard() && CardView.model.IsUpgradeAttackCard())
            ) {
            errorMessage = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_error_combo_different_upgrade_type");
        } else if (card.IsUpgradeEitherCard() || this.CardView.model.IsUpgradeEitherCard()) {
            errorMessage = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_error_combo_upgrade_either");
        }

        if (!card.IsUpgradeCard()) { 
            errorMessage = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_error_combo_different_upgrade_type"); 
        }
    }
}
