/*
 * Drives the cursor while a card is being dragged. On entering, it lifts the held card into the
 * foreground layer, parks it in the slot view, outlines each target the subclass lists and shakes
 * the dock action cards that could combo with it; Exit undoes each of these. Raycast hits go
 * through ApplyHitEnterOutlines and OnHitEnter, which outline the first combo or move target found
 * and preview its energy spend. Update either raises the combo pop-up once a combo hover has
 * lasted past a short delay, or falls back to previewing the held card's own cost. Releasing the
 * cursor switches the state machine to the empty cursor state.
 */
using CardGame;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Subclasses supply the target list and the move lookup; the fields below carry hover results from
/// the hit callbacks to Update and GetValidComboMove.
/// </summary>
public abstract class RBPlayHoldingRBCardCursorState : RBPlayCursorSubState
{
    /// <summary>
    /// Set by CheckCanCombo when RBComboManager accepts the hovered card and cleared by
    /// HideComboPopUp; Update shows the pop-up only while it is true.
    /// </summary>
    private bool canCombo = false;
    /// <summary>
    /// True when the last ApplyHitEnterOutlines pass found a valid non-combo move, which keeps
    /// Update from overwriting that move's energy preview with the held card's own cost.
    /// </summary>
    private bool isThereMoveFromHit = false;
    /// <summary>
    /// Last card hovered while pop-ups were enabled; HideComboPopUp does not clear it, so
    /// GetValidComboMove can still use it after the hover ends.
    /// </summary>
    private RBCardView comboCardView = null;
    /// <summary>
    /// Filled in Enter; the outline loops cast each item to IContainsOutline and call it directly,
    /// so every listed item must implement that interface.
    /// </summary>
    protected List<ICursorInteractable> interactableList = null;
    protected abstract List<ICursorInteractable> RetrieveInteractableList();

    protected RBPlayHoldingRBCardCursorState()
    {
    }

    /// <summary>
    /// Uses a direct cast, so it throws if the held interactable is not an RBCardView.
    /// </summary>
    public RBCardView CardView
    {
        get
        {
            return (RBCardView)context.heldInteractable;
        }
    }

    public RBCard Card
    {
        get
        {
            return this.CardView.Card;
        }
    }

	/// <summary>
	/// Marks every listed target Selectable, then lets the base class apply its own outlines
	/// afterwards.
	/// </summary>
	public override void SetOutlinesFromMoves()
	{
        foreach (var item in interactableList)
        {
            var interactable = item as CardGame.IContainsOutline;
            interactable.OutlineRenderer.SetOutline(OutlinePresetName.Selectable);
        }
        base.SetOutlinesFromMoves();
	}

    /// <summary>
    /// Stops the dock shakes before setting each listed target back to Normal and running the base
    /// reset.
    /// </summary>
    public override void ResetOutlinesFromMoves()
    {
        RestoreCardShake();
        foreach (var item in interactableList)
        {
            var interactable = item as CardGame.IContainsOutline;
            interactable.OutlineRenderer.SetOutline(OutlinePresetName.Normal);
        }
        base.ResetOutlinesFromMoves();
    }

    /// <summary>
    /// The slot view takes the card before the target list is fetched and the shakes start, and
    /// base.Enter runs last, after the layer change and move effect.
    /// </summary>
    public override void Enter()
	{
        context.useCornerForHit = true;

        var cardView = (ISlottableView)CardView;
        // Record the card's current slot before FillSlot moves it, so Exit can return it there
        // through RestoreObjectToLastSlot.
        this.context.slotView.lastSlot = cardView.ContainerSlot;
        this.context.slotView.FillSlot(cardView);
        CardView.OutlineRenderer.SetOutline(OutlinePresetName.Selectable);
        
        interactableList = RetrieveInteractableList();

        StartCardShake();

        // Draw the dragged card in the BattleForeground layer; Exit puts it back on the Card
        // layer.
        GameObjectX.SetLayerRecursively(CardView.gameObject, LayerMask.NameToLayer(LayerName.BattleForeground));
        CardView.MoveEffectActive(true);
		base.Enter();
	}

    public override void Exit()
    {
        GameObjectX.SetLayerRecursively(CardView.gameObject, LayerMask.NameToLayer(LayerName.Card));
        context.useCornerForHit = false;
        CardView.OutlineRenderer.SetOutline(OutlinePresetName.Normal);
        this.context.slotView.RestoreObjectToLastSlot();
        RestoreCardShake();
        ResetOutlinesFromMoves();
        CardView.MoveEffectActive(false);
        base.Exit();
    }

    /// <summary>
    /// Walks the hits in order and stops at the first one that yields a combo with a hovered card
    /// or a move from GetValidMoveFromHit; within one hit the combo is tested first. A combo gets
    /// the ComboDropable outline and previews its energy cost; a move gets HoveringSelectable on
    /// its target.
    /// </summary>
    protected override void ApplyHitEnterOutlines(List<RaycastResult> hitList)
    {
        // Reset on every pass, so Update falls back to the held card's own cost when no move is
        // hovered.
        isThereMoveFromHit = false;
        for (int i = 0; i < hitList.Count; i++)
        {
            var hit = hitList[i];
            var chosenCardView = GetFromHit<RBCardView>(hit);
            if (chosenCardView != null) {
                var move = RBMoveManager.RetrieveValidComboMove(context.owner, Card, chosenCardView.Card, true);
                if (move != null) {
                    chosenCardView.OutlineRenderer.SetOutline(OutlinePresetName.ComboDropable);
                    // A combo hit leaves isThereMoveFromHit false.
                    context.owner.model.TemporarySpendEnergy = move.energyCost;
                    break;
                }
            }

            var validMove = GetValidMoveFromHit(hit, true);
            if (validMove != null)
            {
                var cursorInteractable = CardGameCursor.GetHitTargetFromRaycastResult(hit);
                var containsOutline = cursorInteractable as CardGame.IContainsOutline;
                if (containsOutline != null)
                {
                    containsOutline.OutlineRenderer.SetOutline(OutlinePresetName.HoveringSelectable);
                }
                isThereMoveFromHit = true;
                var hittedMove = validMove as RBInitiateEnergyMove;
                if (hittedMove != null) 
                {
                    // An energy-initiating move previews a negative spend equal to the energy
                    // card's value, e.g. a card worth 2 previews -2.
                    context.owner.model.TemporarySpendEnergy = -hittedMove.energyCard.cardValue;
                }
                else
                {
                    context.owner.model.TemporarySpendEnergy = validMove.energyCost;
                }
                break;
            }
        }
        base.ApplyHitEnterOutlines(hitList);
    }

    /// <summary>
    /// Unlike ApplyHitEnterOutlines this visits every hit without stopping, so when several cards
    /// are hit the last one checked decides the combo state; each hit whose move is marked valid
    /// starts the subclass slot preview.
    /// </summary>
    public override void OnHitEnter(List<RaycastResult> hitList)
    {
        base.OnHitEnter(hitList);
        for (int i = 0; i < hitList.Count; i++)
        {
            var hit = hitList[i];
            var chosenCardView = GetFromHit<RBCardView>(hit);
            if (chosenCardView != null) {
                CheckCanCombo(chosenCardView);
            }

            var move = GetValidMoveFromHit(hit, true);

            if (move != null && move.valid)
            {
                UpdateCircuitSlotAnimationFromHit(hit, true);
            }
        }
    }

    /// <summary>
    /// Any hovered card leaving hides the pop-up and clears canCombo; the slot preview is switched
    /// off for every exited hit, whether or not it had a move.
    /// </summary>
    public override void OnHitExit(List<RaycastResult> hitList)
    {
        base.OnHitExit(hitList);
        for (int i = 0; i < hitList.Count; i++)
        {
            var hit = hitList[i];
            var chosenCardView = GetFromHit<RBCardView>(hit);
            if (chosenCardView != null) {
                HideComboPopUp();
            }
            UpdateCircuitSlotAnimationFromHit(hit, false);
        }
    }

    /// <summary>
    /// Hook for subclasses to show or hide a preview on the hovered target; it does nothing here.
    /// </summary>
    protected virtual void UpdateCircuitSlotAnimationFromHit(RaycastResult hit, bool show)
    {
    }

    /// <summary>
    /// Puts the Selectable outline back on all targets, replacing hover outlines set on enter.
    /// </summary>
    protected override void ApplyHitExitOutlines(List<RaycastResult> hitList)
    {
        SetOutlinesFromMoves();
        base.ApplyHitExitOutlines(hitList);
    }

    /// <summary>
    /// After the base release handling the state machine always switches to RBPlayEmptyCursorState.
    /// </summary>
    public override void OnHitUp(List<RaycastResult> hitList)
    {
        base.OnHitUp(hitList);
        playCursorState.stateMachine.ChangeState("RBPlayEmptyCursorState");
    }

    /// <summary>
    /// Outlines and shakes each dock action card that has a valid energy-checked combo with the
    /// held card; empty slots and non-action cards are skipped.
    /// </summary>
    private void StartCardShake()
    {
        foreach (var slot in gameView.dock.cards.actionCards.cardSlots)
        {
            if (slot.SlottedObject != null && slot.SlottedObject.InheritsFrom<RBActionCardView>())
            {
                var resultCardView = (RBActionCardView)slot.SlottedObject;
                var resultMove = RBMoveManager.RetrieveValidComboMove(context.owner, Card, resultCardView.Card, true);
                if (resultMove != null)
                {
                    slot.SlottedCardView.OutlineRenderer.SetOutline(OutlinePresetName.Selectable);
                    resultCardView.StartShake();
                }
            }
        }
        base.SetOutlinesFromMoves();
    }

    /// <summary>
    /// Stops the shake and clears the outline on every action card in the dock, not only those
    /// StartCardShake touched.
    /// </summary>
    private void RestoreCardShake()
    {
        foreach (var slot in gameView.dock.cards.actionCards.cardSlots)
        {
            if (slot.SlottedObject != null && slot.SlottedObject.InheritsFrom<RBActionCardView>())
            {
                var actionCardView = (RBActionCardView)slot.SlottedObject;
                var actionCard = (RBActionCard)actionCardView.Card;

                slot.SlottedCardView.OutlineRenderer.SetOutline(OutlinePresetName.Normal);
                actionCardView.EndShake();
            }
        }
    }

    /// <summary>
    /// Ignores the held card itself and does nothing while the context has pop-ups switched off, so
    /// in those cases canCombo keeps its earlier value.
    /// </summary>
    private void CheckCanCombo(RBCardView comboCardView)
    {
        if (context.showComboPopUp && comboCardView != CardView)
        {
            this.comboCardView = comboCardView;
            var comboCard = (RBCard)comboCardView.model;
            if (RBComboManager.CanBeComboed(comboCard, CardView.Card))
            {
                canCombo = true;
            }
            else
            {
                canCombo = false;
            }
        }
    }

    private void HideComboPopUp()
    {
        canCombo = false;
        RBMessageBus.dispatchOnHideComboPopUp();
    }

    /// <summary>
    /// While a combo is possible, the timer adds frame time, and once it passes 0.1 seconds the
    /// pop-up data is built and dispatched on every following frame. Otherwise the timer resets
    /// and, unless a hovered move already set it, the held card's own cost is previewed.
    /// </summary>
    override public void Update(float deltaTime)
    {
        if (canCombo)
        {
            comboTimer += Time.deltaTime;
            if (comboTimer > 0.1f)
            {
                var actionCard = (RBActionCard)CardView.Card;
                var comboActionCard = (RBActionCard)comboCardView.model;
                var additionalFuel = 0;
                var additionalDamage = 0;
                // The pop-up sits one unit above the hovered card.
                Vector3 showPosition = comboCardView.transform.position + Vector3.up * 1f;
                // The extra damage and fuel come back through out parameters and go into the
                // pop-up with the combo energy cost.
                var comboActionCardCost = RBComboManager.RetrieveComboActionCard(context.owner.model.robot, actionCard, comboActionCard, out additionalDamage, out additionalFuel);
                var comboPopUpData = new ComboPopUpData(comboActionCardCost, context.owner.model.moveCostManager.ComboEnergyCost, additionalDamage, additionalFuel, showPosition);
                RBMessageBus.dispatchOnShowComboPopUp(comboPopUpData);
            }
        }
        else
        {
            this.comboTimer = 0;
            if (!isThereMoveFromHit)
            {
                var moveCost = 0;
                // Energy cards preview a negative spend of their value, e.g. -3 for a card worth
                // 3; other cards take their cost from the current-turn robot's cost manager.
                if (CardView.Card.IsEnergyCard())
                {
                    moveCost = -(CardView.model as RBEnergyCard).cardValue;
                } else
                {
                    moveCost =  context.gameModel.scene.model.CurrentTurnRobot.moveCostManager.RetrieveMoveCostByCard(CardView.Card);
                }
                context.gameModel.scene.model.CurrentTurnRobot.TemporarySpendEnergy = moveCost;
            }
        }
    }

    /// <summary>
    /// Returns null unless both the held card and a remembered combo card exist; both are cast to
    /// RBActionCard, so the cast throws for any other card type.
    /// </summary>
    public override RBComboMove GetValidComboMove()
    {
        if (this.CardView != null && this.comboCardView != null)
        {
            var actionCard = (RBActionCard)this.CardView.Card;
            var comboActionCard = (RBActionCard)this.comboCardView.model;
            return RBMoveManager.RetrieveValidComboMove(this.context.owner.model.Controller, actionCard, comboActionCard, true);
        }
        return null;
    }
}
