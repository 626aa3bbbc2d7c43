/*
 * Base classes for cursor sub-states that live under the play cursor state. A sub-state is active
 * in the hierarchy only while its parent RBPlayCursorState is entered and the sub-state itself is
 * active. The activeInHierarchy setter calls Enable or Disable on each change, and these attach or
 * detach the hit handlers on the context. On release, OnHitUp looks for a move under the cursor,
 * falling back to a combo move, then checks energy and either executes the move or shows an error.
 * Subclasses override the lookup, error, outline and energy-preview hooks.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using CardGame;

public abstract class RBPlayCursorSubState : RBCursorSubState
{
	public RBPlayCursorState playCursorState;

	public override void Init()
	{
		// The parent is found by name, and its enter and exit events are hooked before base.Init
		// runs.
		this.playCursorState = (RBPlayCursorState)this.context.stateMachine.GetState("RBPlayCursorState");
		this.playCursorState.OnEnter += this.HandleOnEnterParentState;
		this.playCursorState.OnExit += this.HandleOnExitParentState;
		base.Init();
	}
}

public abstract class RBCursorSubState : StateRBCursor
{
	/// <summary>
	/// comboTimer is compared strictly, so a value of exactly 0.5 does not accept a combo.
	/// </summary>
	private const float MinComboTime = 0.5f;

	protected float comboTimer = 0.0f;

	protected bool _parentActive;
	protected bool _activeInHierarchy;

	public bool parentActive
	{
		get{ return this._parentActive; }
		set
		{
			this._parentActive = value;

			// The parent flag is combined with the state's own active flag, so both must be true.
			this.activeInHierarchy = (this.parentActive && this.active);
		}
	}

	public bool activeInHierarchy
	{
		get{ return this._activeInHierarchy; }
		set
		{ 
			// Setting the same value again returns early, so Enable and Disable never run twice in
			// a row and handlers are never added twice.
			if (this._activeInHierarchy == value)
			{
				return;
			}
			this._activeInHierarchy = value;

			if (this.activeInHierarchy)
			{
				this.Enable();
			}
			else
			{
				this.Disable();
			}
		}
	}

    public RBStandardView gameView
    {
        get { return this.context.gameModel.scene.view.view; }
    }

	protected virtual void HandleOnEnterParentState()
	{
		this.parentActive = true;
	}

	protected virtual void HandleOnExitParentState()
	{
		this.parentActive = false;
	}

	public virtual void Enable()
	{
        this.context.DispatchOnHitEnter();
        this.context.OnHitEnter += this.OnHitEnter;
        this.context.OnHitExit += this.OnHitExit;
		this.context.OnHitDown += this.OnHitDown;
		this.context.OnHitUp += this.OnHitUp;
		this.context.OnHitPressed += this.OnHitPressed;
	}

	public virtual void Disable()
	{
		// An empty hit list is passed, so exit hooks that loop over hits find nothing;
		// ResetOutlinesFromMoves then clears outlines as a whole.
		this.context.DispatchOnHitExit(new List<RaycastResult>());
        this.ResetOutlinesFromMoves();

        this.context.OnHitEnter -= this.OnHitEnter;
        this.context.OnHitExit -= this.OnHitExit;
		this.context.OnHitDown -= this.OnHitDown;
		this.context.OnHitUp -= this.OnHitUp;
		this.context.OnHitPressed -= this.OnHitPressed;
	}

	//------------------------------
	// Process State Inherited
	//------------------------------

	public override void Enter()
	{
		base.Enter();
		// Recomputed after base.Enter so the combined flag reflects the state's updated activity.
		this.activeInHierarchy = (this.parentActive && this.active);
	}

	public virtual void SetOutlinesFromMoves()
	{
	}

	public override void Exit()
	{
		base.Exit();
		this.activeInHierarchy = (this.parentActive && this.active);
	}

	//------------------------------
	// Outlines Functions
	//------------------------------

	public virtual void ResetOutlinesFromMoves()
	{
	}

    public virtual void OnHitEnter(List<RaycastResult> hitList)
    {
        this.ApplyHitEnterTemporaryEnergy(hitList);
        this.ApplyHitEnterOutlines(hitList);
    }

    protected virtual void ApplyHitEnterTemporaryEnergy(List<RaycastResult> hitList)
    {
        
    }

	protected virtual void ApplyHitEnterOutlines(List<RaycastResult> hitList)
	{

	}

	public virtual void OnHitExit(List<RaycastResult> hitList)
	{
        this.ApplyHitExitTemporaryEnergy(hitList);
		this.ApplyHitExitOutlines(hitList);
	}

    protected virtual void ApplyHitExitTemporaryEnergy(List<RaycastResult> hitList)
    {
        // By default, leaving a hit clears the previewed energy spend.
        this.context.owner.model.TemporarySpendEnergy = 0;
    }
    
	protected virtual void ApplyHitExitOutlines(List<RaycastResult> hitList)
	{

	}

	public virtual void OnHitDown(List<RaycastResult> hitList)
	{
	}

	public virtual void OnHitPressed(List<RaycastResult> hitList)
	{
	}

	public virtual void OnHitUp(List<RaycastResult> hitList)
	{
		// showedMessage actually means an error is still owed; it stays true only when no move was
		// found.
		RBMove move = null;
		bool showedMessage = true;

        // An empty list returns before the error lookup, which reads hitList[0], and before the
        // handheld exit.
        if (hitList.Count == 0)
        {
            return;
        }

		for (int i = 0; i < hitList.Count; i++)
		{
			RaycastResult hit = hitList[i];
			// The first hit that yields a move wins. Energy is not checked here (false) so that
			// the check below can show its specific message.
			move = this.GetValidMoveFromHit(hit, false);
			if (move != null)
			{
				break;
			}
		}

		if (move == null)
		{	
			// The combo is looked up only when no direct move exists, and it is used only once
			// comboTimer passes MinComboTime.
			RBComboMove comboMove = this.GetValidComboMove();
			if (comboTimer > MinComboTime)
			{
				move = comboMove;
			}
		}

		if (move != null)
		{
			// Example: with energy 2 and a cost of 3, "#energy" becomes "3", the low-energy event
			// fires and nothing executes.
			if (this.context.owner.model.Energy < move.energyCost)
			{
				string message = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_error_no_energy");
				message = message.Replace("#energy", move.energyCost.ToString());
				RBMessageBus.dispatchOnShowErrorPopUp(message);
				this.context.owner.model.DispatchOnLowEnergy();
				showedMessage = false;
			}
			else
			{
				// The preview is cleared before the move is executed.
				this.context.owner.model.TemporarySpendEnergy = 0;
                this.context.owner.moveManager.ExecuteMove(move);

                showedMessage = false;
            }
		}

		if (showedMessage)
		{
			// Only the first hit is asked for an error, and an empty string shows no pop-up.
			string moveError = this.GetMoveErrorFromHit(hitList[0]);
			if (moveError != string.Empty)
			{
				RBMessageBus.dispatchOnShowErrorPopUp(moveError);
			}
		}

		//On mobile when we press an object, another object is detected as
		//it is being executed on the index 0, we directly do an onHitExit
		//of our object

		if (CustomUtil.IsDeviceHandheld())
        {
            this.OnHitExit(hitList);
		}

	}

    /// <summary>
    /// Turns a hit into its ICursorInteractable and returns component T from the same GameObject,
    /// or null when there is no interactable; the interactable must be a Component for the cast to
    /// succeed.
    /// </summary>
    protected virtual T GetFromHit<T>(RaycastResult _hit) where T : Component
    {
		ICursorInteractable interactable = CardGameCursor.GetHitTargetFromRaycastResult(_hit);
		if (interactable == null)
		{
			return null;
		}
		return ((Component)interactable).GetComponent<T>();
    }

	protected virtual RBCard GetCardFromHit(RaycastResult _hit)
	{
		RBCardView cardView = this.GetFromHit<RBCardView>(_hit);
		if (cardView == null)
		{
			return null;
		}
		return cardView.Card;
	}

	protected virtual RBCircuitLayoutSlot GetCircuitSlotFromHit(RaycastResult hit)
	{
		RBCircuitLayoutSlotView circuitLayoutSlotView = this.GetFromHit<RBCircuitLayoutSlotView>(hit);
		return circuitLayoutSlotView == null ? null : circuitLayoutSlotView.model;
	}

    protected RBBoostSlotView GetBoostSlotViewFromHit(RaycastResult hit)
    {
        RBBoostSlotView boostSlotView = this.GetFromHit<RBBoostSlotView>(hit);
        return boostSlotView;
    }

	protected RBBoostSlot GetBoostSlotFromHit(RaycastResult hit)
	{
		RBBoostSlotView boostSlotView = this.GetBoostSlotViewFromHit(hit);
		return boostSlotView == null ? null : boostSlotView.model;
	}

	protected RBRobotSlotView GetRobotSlotViewFromHit(RaycastResult hit)
	{
		RBRobotSlotView robotSlotView = this.GetFromHit<RBRobotSlotView>(hit);
		return robotSlotView;
	}

	protected RBActionCard GetActionCardFromHit(RaycastResult _hit)
	{
		RBActionCardView actionCardView = this.GetFromHit<RBActionCardView>(_hit);
		return actionCardView == null ? null : actionCardView.model;
	}

	protected RBRobot GetRobotFromHit(RaycastResult hit)
	{
		RBRobotSlotView robotSlotView = this.GetFromHit<RBRobotSlotView>(hit);
		return robotSlotView == null ? null : robotSlotView.model;
	}

    protected RBRobot GetEnergyWheelRobotFromHit(RaycastResult hit)
    {
        EnergyWheelRenderer energyWheelRenderer = this.GetFromHit<EnergyWheelRenderer>(hit);
        return energyWheelRenderer == null ? null : energyWheelRenderer.model;
    }

	protected virtual RBCircuitLayoutSlotView GetCircuitSlotViewFromHit(RaycastResult _hit)
	{
		return this.GetFromHit<RBCircuitLayoutSlotView>(_hit);
	}

	protected virtual string GetMoveErrorFromHit(RaycastResult _hit)
	{
		return string.Empty;
	}

	public virtual RBMove GetValidMoveFromHit(RaycastResult hit, bool checkEnergy)
	{
		return null;
	}

	public virtual RBComboMove GetValidComboMove()
	{
		return null;
	}
}
