/*
 * Abstract base for holding a no-fuel action card; it adds only a Card accessor that casts the
 * held interactable with as.
 */
using CardGame;
using UnityEngine;

public abstract class RBPlayHoldingRBNoFuelActionCardCursorState : RBPlayHoldingRBCardCursorState
{
    protected RBPlayHoldingRBNoFuelActionCardCursorState()
    {
    }

    public RBNoFuelActionCardView Card
    {
        get
        {
            return context.heldInteractable as RBNoFuelActionCardView;
        }
    }
}
