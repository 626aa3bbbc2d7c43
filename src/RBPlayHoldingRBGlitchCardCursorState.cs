/*
 * Cursor state while a glitch card is held. Targets come from the glitch slot list, and a hit is
 * valid when RBMoveManager returns a glitch move for the circuit slot under it. Hovering a filled
 * slot that is not a boost slot shows a random-outcome preview. The preview is flagged friendly
 * when the slot belongs to the robot whose turn it is.
 */
using CardGame;
using CardGameDef;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class RBPlayHoldingRBGlitchCardCursorState : RBPlayHoldingRBFuelModCardCursorState
{
    public RBPlayHoldingRBGlitchCardCursorState()
    {

    }

    public RBGlitchCardView Card
    {
        get { return context.heldInteractable as RBGlitchCardView; }
    }

    protected override List<ICursorInteractable> RetrieveInteractableList()
    {
        return RBCursorHelper.RetrieveGlitchSlotList(gameView, context.owner, Card.Card);
    }

    public override RBMove GetValidMoveFromHit(RaycastResult hit, bool checkEnergy)
    {
        RBCircuitLayoutSlot circuitLayoutSlot = GetCircuitSlotFromHit(hit);
        return RBMoveManager.RetrieveValidGlitchMove(context.owner, circuitLayoutSlot, Card.Card, checkEnergy);
    }

    protected override void UpdateCircuitSlotAnimationFromHit(RaycastResult hit, bool show)
    {
        RBCircuitLayoutSlotView cslv = GetCircuitSlotViewFromHit(hit);

        if (cslv != null &&
            cslv.model.Filled &&
            !cslv.IsTypeOf<RBBoostSlotView>())
        {
            var friendly = cslv.model.RobotOwner == context.gameModel.CurrentTurnRobot;
            cslv.model.ShowRandomOutcome(show, friendly);
        }
    }
}
