/*
 * Cursor state while a boost card is held. Targets come from the boost list in RBCursorHelper. A
 * hit is valid when RBMoveManager returns a boost move for the boost slot under it, and each valid
 * slot gets a HoveringSelectable outline. Hovering a filled boost slot previews the card's fuel
 * value on that slot. When the base check finds no error, extra messages explain why a non-boost
 * circuit slot or a non-boost card cannot take the card.
 */
using CardGame;
using CardGameDef;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class RBPlayHoldingRBBoostCardCursorState : RBPlayHoldingRBActionCardCursorState
{
    public RBPlayHoldingRBBoostCardCursorState()
    {

    }

    /// <summary>
    /// Reads context.heldInteractable on every access, so it is null whenever the held object is
    /// not an RBActionCardView.
    /// </summary>
    public RBActionCardView Card
    {
        get { return context.heldInteractable as RBActionCardView; }
    }

    /// <summary>
    /// Only filled boost slots get a preview. show turns the card's fuel-value preview on or off.
    /// </summary>
    protected override void UpdateCircuitSlotAnimationFromHit(RaycastResult hit, bool show)
    {
        RBCircuitLayoutSlotView cslv = GetCircuitSlotViewFromHit(hit);

        if (cslv != null &&
            cslv.model.Filled &&
            cslv.IsTypeOf<RBBoostSlotView>())
        {
            int fuelValue = Card.model.GetFuelValue();
            cslv.model.UpdateOutcomeValue(fuelValue, show);
        }
    }

    protected override List<ICursorInteractable> RetrieveInteractableList()
    {
        return RBCursorHelper.RetrieveBoostInteractableList(gameView, context.owner, Card.model);
    }

    /// <summary>
    /// ApplyHitEnterOutlines passes checkEnergy as true, so a slot the robot cannot afford is not
    /// outlined.
    /// </summary>
    public override RBMove GetValidMoveFromHit(RaycastResult hit, bool checkEnergy)
    {
        RBBoostSlot boostSlot = GetBoostSlotFromHit(hit);
        return RBMoveManager.RetrieveValidBoostMove(context.owner, boostSlot, Card.model, checkEnergy);
    }

    protected override void ApplyHitEnterOutlines(List<RaycastResult> hitList)
    {
        // Every hit in the list is checked, not just the first.
        for (int i = 0; i < hitList.Count; i++)
        {
            RaycastResult hit = hitList[i];

            RBMove move = GetValidMoveFromHit(hit, true);
            if (move != null)
            {
                RBBoostSlotView boostSlotView = GetBoostSlotViewFromHit(hit);
                boostSlotView.OutlineRenderer.SetOutline(OutlinePresetName.HoveringSelectable);
            }
        }

        base.ApplyHitEnterOutlines(hitList);
    }

    protected override string GetMoveErrorFromHit(RaycastResult _hit)
    {
        // The base message takes precedence. After it come the circuit-slot check and then the
        // card check, and the first non-empty message is returned. An empty string means no error.
        string errorMessage = base.GetMoveErrorFromHit(_hit);

        if (errorMessage == string.Empty)
        {

            string localErrorMessage = string.Empty;

            RBCircuitLayoutSlotView circuitSlotView = GetCircuitSlotViewFromHit(_hit);
            if (circuitSlotView != null)
            {
                GetMoveErrorFromSlotView(circuitSlotView, out localErrorMessage);
            }

            if (localErrorMessage != string.Empty)
            {
                return localErrorMessage;
            }

            RBActionCard card = GetActionCardFromHit(_hit);
            if (card != null)
            {
                GetMoveErrorFromCard(card, out localErrorMessage);
            }

            if (localErrorMessage != string.Empty)
            {
                return localErrorMessage;
            }
        }
        else
        {
            return errorMessage;
        }

        return string.Empty;
    }

    void GetMoveErrorFromSlotView(RBCircuitLayoutSlotView slotView, out string errorMessage)
    {
        errorMessage = string.Empty;

        // A boost slot gives no message here. Any other slot gets the attack-slot or defence-slot
        // message, depending on isAttack.
        if (!slotView.isBoost)
        {
            if (slotView.isAttack)
            {
                errorMessage = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_error_boost_attack_slot");
            }
            else
            {
                errorMessage = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_error_boost_defence_slot");
            }
        }
    }

    void GetMoveErrorFromCard(RBCard card, out string errorMessage)
    {
        errorMessage = string.Empty;

        // Dropping onto a card is refused unless that card is a boost card.
        if (!card.IsBoostCard())
        {
            errorMessage = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_error_combo_with_same_colour");
        }
    }
}
