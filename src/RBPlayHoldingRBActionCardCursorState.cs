/*
 * Abstract base for action-card holding states. It exposes the held interactable as an
 * RBActionCardView, which is null for any other type.
 */
using CardGame;
using CardGameDef;
using UnityEngine;
using UnityEngine.EventSystems;

public abstract class RBPlayHoldingRBActionCardCursorState : RBPlayHoldingRBCardCursorState
{
    protected RBPlayHoldingRBActionCardCursorState()
    {

    }

    public RBActionCardView Card
    {
        get { return context.heldInteractable as RBActionCardView; }
    }
}
