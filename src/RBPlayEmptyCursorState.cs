/*
 * Runs the cursor while nothing is held. Hovering an object calls its CursorOver and gives it a
 * hover outline. Hovering a card also sets the current robot's TemporarySpendEnergy to that card's
 * cost, so the spend is shown before the card is played. A press records where it landed and
 * resets a timer. While the button stays down, OnHitPressed does one of two things: movement past
 * a small threshold counts as a drag and hands off to a holding or dragging state, and a 0.4
 * second still hold shows an info pop-up through RBMessageBus. hasShownPopUp records whether a
 * pop-up is up, so exit, a new press, release and leaving the state can each send the matching
 * hide.
 */
using CardGame;
using CardGameDef;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class RBPlayEmptyCursorState : RBPlayCursorSubState
{
    /// <summary>
    /// True from a show dispatch until the matching hide. It keeps hides from being sent when
    /// nothing is shown, and keeps one press from showing the pop-up twice.
    /// </summary>
    bool hasShownPopUp = false;
    /// <summary>
    /// Seconds the current press has lasted. OnHitDown resets it and OnHitPressed adds
    /// Time.deltaTime to it each frame.
    /// </summary>
    float hitPressedTime = 0;
    /// <summary>
    /// Point where the press landed. Each held frame compares the current hit point against it to
    /// detect a drag.
    /// </summary>
    Vector3 hitDownPosition;
    Vector3 prevMousePosition = Vector3.zero;
    /// <summary>
    /// Set once a press has become a drag. For the rest of that press, OnHitPressed only hides any
    /// pop-up and returns early, so the hand-off to another state happens once per press.
    /// </summary>
    bool hasCancelledPopUpCursor = false;
    IInfoPopUpInteractable currentHoverTarget = null;
    float currentHoverTime = 0;
    /// <summary>
    /// Target under the cursor when the press began. A drag passes this to
    /// ChangeStateFromHitTarget, not whatever the cursor has moved onto since.
    /// </summary>
    ICursorInteractable onHitDownTarget = null;

    public RBPlayEmptyCursorState()
    {

    }

    /// <summary>
    /// Only the first raycast result is used. When it maps to no interactable, neither CursorOver
    /// nor the base handler runs.
    /// </summary>
    public override void OnHitEnter(List<RaycastResult> hitList)
    {
        ICursorInteractable hitTarget = CardGameCursor.GetHitTargetFromRaycastResult(hitList[0]);
        if (hitTarget == null)
            return;

        hitTarget.CursorOver(context);
        base.OnHitEnter(hitList);
    }

    /// <summary>
    /// Hides the pop-up without checking hasShownPopUp, so no pop-up stays on screen after the
    /// switch to a holding or dragging state.
    /// </summary>
    public override void Exit()
    {
        base.Exit();
        hasShownPopUp = false;
        RBMessageBus.DispatchOnHideInfoPopUp();
    }



    /// <summary>
    /// Sets a hover outline by target type and, for cards, previews the energy cost. The first
    /// matching branch wins. Example: hovering an energy card with cardValue 3 sets
    /// TemporarySpendEnergy to -3, a negative spend. Other cards use their move cost from
    /// moveCostManager, and the new-card button uses DrawActionCardEnergyCost.
    /// </summary>
    protected override void ApplyHitEnterOutlines(List<RaycastResult> hitList)
    {
        ICursorInteractable hitTarget = CardGameCursor.GetHitTargetFromRaycastResult(hitList[0]);
        // Assigned before the null check, so a target that is not a pop-up interactable, or no
        // target at all, leaves this null.
        currentHoverTarget = hitTarget as IInfoPopUpInteractable;
        if (hitTarget == null)
            return;

        OutlineRenderer outlineRenderer = null;

        //for cards
        if (hitTarget.IsTypeOf<RBNewCardButton>())
        {
            RBNewCardButton cardView = (RBNewCardButton)hitTarget;
            outlineRenderer = cardView.OutlineRenderer;
            outlineRenderer.SetOutline(OutlinePresetName.Hover);

            if (cardView != null)
            {
				int cost = context.gameModel.scene.model.CurrentTurnRobot.moveCostManager.DrawActionCardEnergyCost;
                context.gameModel.scene.model.CurrentTurnRobot.TemporarySpendEnergy = cost;
            }
        }
        else if (hitTarget.IsTypeOf<RBCardView>())
        {
            RBCardView cardView = (RBCardView)hitTarget;
            outlineRenderer = cardView.OutlineRenderer;
            outlineRenderer.SetOutline(OutlinePresetName.Hover);
            int cost = 0;

            if (cardView.Card.IsEnergyCard())
            {
                // Energy cards give energy rather than spend it, so their value is negated.
                cost = -(cardView.model as RBEnergyCard).cardValue;
            }
            else
            {
                cost = context.gameModel.scene.model.CurrentTurnRobot.moveCostManager.RetrieveMoveCostByCard(cardView.Card);
            }

            context.gameModel.scene.model.CurrentTurnRobot.TemporarySpendEnergy = cost;
        }
        else if (hitTarget.IsTypeOf<RBCircuitLayoutSlotView>())
        {
            RBCircuitLayoutSlotView cslv = (RBCircuitLayoutSlotView)hitTarget;
            outlineRenderer = cslv.OutlineRenderer;
            outlineRenderer.SetOutline(OutlinePresetName.Hover);
        }
        else if (hitTarget.IsTypeOf<RBRobotSlotView>())
        {
            RBRobotSlotView robotView = (RBRobotSlotView)hitTarget;
            // A robot's pedestal is outlined only when its model has an attack ready. Otherwise
            // hovering a robot leaves its outline unchanged.
            if (robotView.robot.model.HasAttackReady)
            {
                outlineRenderer = robotView.pedestal.OutlineRenderer;
                outlineRenderer.SetOutline(OutlinePresetName.HoverAttack);
            }
        }

        base.ApplyHitEnterOutlines(hitList);
    }

    public override void OnHitExit(List<RaycastResult> hitList)
    {
        ICursorInteractable hitTarget = CardGameCursor.GetHitTargetFromRaycastResult(hitList[0]);
        if (hitTarget == null)
            return;

        hitTarget.CursorExit(context);

        if (hasShownPopUp)
        {
            hasShownPopUp = false;
            RBMessageBus.DispatchOnHideInfoPopUp();
        }

        base.OnHitExit(hitList);
    }

    /// <summary>
    /// Puts the outline back to Normal for buttons, cards, circuit slots and robot pedestals.
    /// Unlike the enter path, the pedestal is reset whether or not the robot has an attack ready.
    /// currentHoverTarget is cleared before the null check, so it is cleared for every exit.
    /// </summary>
    protected override void ApplyHitExitOutlines(List<RaycastResult> hitList)
    {
        currentHoverTarget = null;
        ICursorInteractable hitTarget = CardGameCursor.GetHitTargetFromRaycastResult(hitList[0]);
        if (hitTarget == null)
            return;

        OutlineRenderer outlineRenderer = null;

        if (hitTarget.IsTypeOf<CardGame.Button>())
        {
            CardGame.Button cardView = (CardGame.Button)hitTarget;

            outlineRenderer = cardView.OutlineRenderer;
        }

        else if (hitTarget.IsTypeOf<RBCardView>())
        {
            RBCardView cardView = (RBCardView)hitTarget;

            outlineRenderer = cardView.OutlineRenderer;
        }
        else if (hitTarget.IsTypeOf<RBCircuitLayoutSlotView>())
        {
            RBCircuitLayoutSlotView cslv = (RBCircuitLayoutSlotView)hitTarget;
            outlineRenderer = cslv.OutlineRenderer;
        }
        else if (hitTarget.IsTypeOf<RBRobotSlotView>())
        {
            RBRobotSlotView robotView = (RBRobotSlotView)hitTarget;
            outlineRenderer = robotView.pedestal.OutlineRenderer;
        }

        if (outlineRenderer != null)
        {
            outlineRenderer.SetOutline(OutlinePresetName.Normal);
        }

        base.ApplyHitExitOutlines(hitList);
    }

    /// <summary>
    /// Stores the pressed target, plays the pick-up sound for cards, calls CursorDown and resets
    /// the press tracking. A pop-up left from an earlier hold is hidden and the hover time is
    /// reset. When the first result has no interactable, none of this happens.
    /// </summary>
    public override void OnHitDown(List<RaycastResult> hitList)
    {
        onHitDownTarget = CardGameCursor.GetHitTargetFromRaycastResult(hitList[0]);
        if (onHitDownTarget == null)
            return;

        PlaySoundFromHitTarget(onHitDownTarget);
        onHitDownTarget.CursorDown(context);

        hitPressedTime = 0;
        hitDownPosition = hitList[0].point;
        hasCancelledPopUpCursor = false;

        if (hasShownPopUp)
        {
            currentHoverTime = 0;
            hasShownPopUp = false;
            RBMessageBus.DispatchOnHideInfoPopUp();
        }

        base.OnHitDown(hitList);
    }

    /// <summary>
    /// Runs every frame while the button is held. It either cancels the pop-up path, treats the
    /// press as a drag, or waits for a long press.
    /// </summary>
    public override void OnHitPressed(List<RaycastResult> hitList)
    { 
        if (hitList[0] == null || hasCancelledPopUpCursor)
        {

            if (hasShownPopUp)
            {
                hasShownPopUp = false;
                RBMessageBus.DispatchOnHideInfoPopUp();
            }
            return;
        }

        hitPressedTime += Time.deltaTime;
        Vector3 hitPoint = hitList[0].point;

        // Squared distance, so the 0.01 threshold means a move of more than 0.1 world units.
        // Example: a move of 0.05 gives 0.0025, which is still a hold, and a move of 0.2 gives
        // 0.04, which is a drag.
        float distanceMoved = (hitDownPosition - hitPoint).sqrMagnitude;

        if (distanceMoved > 0.01f)
        {
            Debug.Log("RBPlayEmptyCursorState - is dragging");
            hasCancelledPopUpCursor = true;

            if (hasShownPopUp)
            {
                hasShownPopUp = false;
                RBMessageBus.DispatchOnHideInfoPopUp();
            }

            // Picks the next state from the target pressed at the start, not the one under the
            // cursor now.
            if (onHitDownTarget != null)
            {
                ChangeStateFromHitTarget(onHitDownTarget);
            }
        }
        else if (hitPressedTime >= 0.4f && !hasShownPopUp)
        {
            IInfoPopUpInteractable infoPopUpInteractable = CardGameCursor.GetInfoPopUpInteractableFromRaycastResult(hitList[0]);


            if (infoPopUpInteractable != null)
            {
                DispatchShowInfoPopUp(infoPopUpInteractable);
            }
        }

        base.OnHitPressed(hitList);
    }

    /// <summary>
    /// Unlike the other handlers, this walks every raycast result. It stops at the first result
    /// with no interactable, and in that case base.OnHitUp is not called.
    /// </summary>
    public override void OnHitUp(List<RaycastResult> hitList)
    {
        for (int i = 0; i < hitList.Count; i++)
        {
            RaycastResult hit = hitList[i];

            ICursorInteractable hitTarget = CardGameCursor.GetHitTargetFromRaycastResult(hit);
            if (hitTarget == null)
                return;

            // A release that closes a pop-up is not also sent as CursorUp for that result. Because
            // the flag is cleared, any later results in the list do receive CursorUp.
            if (hasShownPopUp)
            {
                hasShownPopUp = false;
                RBMessageBus.DispatchOnHideInfoPopUp();
            }
            else
            {
                hitTarget.CursorUp(context);
            }

        }

        base.OnHitUp(hitList);
    }

    /// <summary>
    /// Does nothing unless context.canPickUpTokens is set. Otherwise it makes the card the held
    /// interactable and switches to the holding state named for its view type, with the first
    /// matching type winning. Fuel-boost and no-fuel-boost views share one boost state. A card of
    /// none of these types is still held, but the state does not change.
    /// </summary>
    public void SetHoldingStateFromCard(RBCardView cardView)
    {

        if (!context.canPickUpTokens)
            return;

        context.ChangeHeldInteractable(cardView);

        if (cardView.IsTypeOf<RBUpgradeEitherCardView>())
        {
            playCursorState.stateMachine.ChangeState("RBPlayHoldingRBUpgradeEitherCardCursorState");
        }
        else if (cardView.IsTypeOf<RBUpgradeAttackCardView>())
        {
            playCursorState.stateMachine.ChangeState("RBPlayHoldingRBUpgradeAttackCardCursorState");
        }
        else if (cardView.IsTypeOf<RBUpgradeDefenceCardView>())
        {
            playCursorState.stateMachine.ChangeState("RBPlayHoldingRBUpgradeDefenceCardCursorState");
        }
        else if (cardView.IsTypeOf<RBFuelBoostCardView>())
        {
            playCursorState.stateMachine.ChangeState("RBPlayHoldingRBBoostCardCursorState");
        }
        else if (cardView.IsTypeOf<RBNoFuelBoostCardView>())
        {
            playCursorState.stateMachine.ChangeState("RBPlayHoldingRBBoostCardCursorState");
        }
        else if (cardView.IsTypeOf<RBHackCardView>())
        {
            playCursorState.stateMachine.ChangeState("RBPlayHoldingRBHackCardCursorState");
        }
        else if (cardView.IsTypeOf<RBGlitchCardView>())
        {
            playCursorState.stateMachine.ChangeState("RBPlayHoldingRBGlitchCardCursorState");
        }
        else if (cardView.IsTypeOf<RBSwapCardView>())
        {
            playCursorState.stateMachine.ChangeState("RBPlayHoldingRBSwapCardCursorState");
        }
        else if (cardView.IsTypeOf<RBLockCardView>())
        {
            playCursorState.stateMachine.ChangeState("RBPlayHoldingRBLockCardCursorState");
        }
        else if (cardView.IsTypeOf<RBUberHackCardView>())
        {
            playCursorState.stateMachine.ChangeState("RBPlayHoldingRBUberHackCardCursorState");
        }
        else if (cardView.IsTypeOf<RBUberGlitchCardView>())
        {
            playCursorState.stateMachine.ChangeState("RBPlayHoldingRBUberGlitchCardCursorState");
        }
        else if (cardView.IsTypeOf<RBUberSwapCardView>())
        {
            playCursorState.stateMachine.ChangeState("RBPlayHoldingRBUberSwapCardCursorState");
        }
        else if (cardView.IsTypeOf<RBUberLockCardView>())
        {
            playCursorState.stateMachine.ChangeState("RBPlayHoldingRBUberLockCardCursorState");
        }
        else if (cardView.IsTypeOf<RBCashCardView>())
        {
            playCursorState.stateMachine.ChangeState("RBPlayHoldingRBCashCardCursorState");
        }
        else if (cardView.IsTypeOf<RBEnergyCardView>())
        {
            playCursorState.stateMachine.ChangeState("RBPlayHoldingRBEnergyCardCursorState");
        }
        else if (cardView.IsTypeOf<RBDamageCardView>())
        {
            playCursorState.stateMachine.ChangeState("RBPlayHoldingRBDamageCardCursorState");
        }
    }

    /// <summary>
    /// Cards go to a holding state. A robot, or one of its circuit slots, starts a robot drag, but
    /// only when that robot owns the current turn. A drag from a circuit slot holds the slot's
    /// robotSlotView, not the slot itself.
    /// </summary>
    private void ChangeStateFromHitTarget(ICursorInteractable hitTarget)
    {
        if (hitTarget.IsTypeOf<RBCardView>())
        {
            RBCardView cardView = (RBCardView)hitTarget;
            SetHoldingStateFromCard(cardView);
        }
        else if (hitTarget.IsTypeOf<RBRobotSlotView>())
        {
            RBRobot currentRobot = (RBRobot)context.gameModel.turnManager.currentRound.currentTurn.owner;
            RBRobotSlotView robotView = (RBRobotSlotView)hitTarget;

            if (currentRobot == robotView.model)
            {
                context.ChangeHeldInteractable(robotView);
                playCursorState.stateMachine.ChangeState("RBPlayDraggingRobotCursorState");
            }
        }
        else if (hitTarget.IsTypeOf<RBCircuitLayoutSlotView>())
        {
            RBRobot currentRobot = (RBRobot)context.gameModel.turnManager.currentRound.currentTurn.owner;
            RBCircuitLayoutSlotView circuitSlotView = (RBCircuitLayoutSlotView)hitTarget;


            if (currentRobot == circuitSlotView.robotSlotView.model)
            {
                context.ChangeHeldInteractable(circuitSlotView.robotSlotView);
                playCursorState.stateMachine.ChangeState("RBPlayDraggingRobotCursorState");
            }
        }
    }

    /// <summary>
    /// Only card views play the pick-up sound, using the volume level from GeneralAudioDatabase.
    /// </summary>
    private void PlaySoundFromHitTarget(ICursorInteractable hitTarget)
    {
        if (hitTarget.IsTypeOf<RBCardView>())
        {
            MonoSingleton<AudioManager>.Instance.PlaySFX(MonoSingleton<GeneralAudioDatabase>.Instance.PickUp, MonoSingleton<GeneralAudioDatabase>.Instance.PickUpLevel, false);
        }
    }

    public override void Update(float deltaTime)
    {
    }

    private void DispatchShowInfoPopUp(IInfoPopUpInteractable infoPopUpInteractable)
    {
        // The Equals(null) check also rejects an object that compares equal to null, as a
        // destroyed Unity object does. Types listed in context.popUpTypeInactiveList are never
        // shown. The flag is set only when a show is actually dispatched, and context.popUpTimer
        // is passed along with it.
        if (infoPopUpInteractable != null && !infoPopUpInteractable.Equals(null) && !context.popUpTypeInactiveList.Contains(infoPopUpInteractable.popUpType))
        {
            hasShownPopUp = true;
            RBMessageBus.DispatchOnShowInfoPopUp(infoPopUpInteractable, context.popUpTimer);
        }
    }
}
