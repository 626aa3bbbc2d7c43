using CardGame;
using CardGameDef;
using UnityEngine;
using UnityEngine.EventSystems;


/// <summary>
/// Abstract base shared here by the lock and swap holding states, built on the no-fuel action-card
/// base. It runs the same checks as the fuel mod base, in the same order. A circuit slot must be
/// filled, a boost slot is always refused, and a hit card must be a mod card. The first non-empty
/// message is returned, and an empty one allows the drop.
/// </summary>
public abstract class RBPlayHoldingRBNoFuelModCardCursorState : RBPlayHoldingRBNoFuelActionCardCursorState
{
    protected RBPlayHoldingRBNoFuelModCardCursorState()
    {

    }

    protected override string GetMoveErrorFromHit(RaycastResult hit)
    {
        // A non-empty message from the base class is returned as is and skips the checks below.
        string errorMessage = base.GetMoveErrorFromHit(hit);

        if (errorMessage == string.Empty)
        {

            string localErrorMessage = string.Empty;

            RBCircuitLayoutSlotView circuitSlotView = GetCircuitSlotViewFromHit(hit);
            if (circuitSlotView != null)
            {
                GetMoveErrorFromSlotView(circuitSlotView, out localErrorMessage);
            }

            if (localErrorMessage != string.Empty)
            {
                return localErrorMessage;
            }

            RBBoostSlotView boostSlot = GetBoostSlotViewFromHit(hit);
            if (boostSlot != null)
            {
                GetMoveErrorFromBoostSlotView(boostSlot, out localErrorMessage);
            }

            if (localErrorMessage != string.Empty)
            {
                return localErrorMessage;
            }

            RBActionCard card = GetActionCardFromHit(hit);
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

        // Only a filled slot can take the card.
        if (!slotView.model.Filled)
        {
            errorMessage = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_error_mod_empty_slot");
        }
    }

    void GetMoveErrorFromBoostSlotView(RBBoostSlotView boostSlotView, out string errorMessage)
    {
        // Sets the message unconditionally, so no boost slot can take this card.
        errorMessage = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_error_mod_boost_slot");
    }

    void GetMoveErrorFromCard(RBCard card, out string errorMessage)
    {
        errorMessage = string.Empty;

        // Combining is refused unless the hit card is also a mod card.
        if (!card.IsModCard())
        {
            errorMessage = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_error_combo_mod_card_with_nomod_card");
        }
    }
}
