/*
 * Drives the battle cursor by choosing one of two input paths every frame. When the UI input
 * manager reports gamepad mode, only the gamepad cursor is updated. Otherwise the base cursor loop
 * runs along with a state machine holding an inactive state and a play state. Init must run before
 * Loop, because it creates the pop-up list, the gamepad cursor and the state machine and
 * subscribes to model and slot-view events. Die removes those subscriptions. Game state changes
 * move the cursor to inactive when an attack starts and back to play when an attack returns to
 * play.
 */
using System;
using CardGame;
using UnityEngine;
using System.Collections.Generic;

public class RBCursor : CardGame.CardGameCursor
{
	#region Members
	
	public RBModel gameModel;
	public RBController gameController;
	
	public StateMachineRBCursor stateMachine;
	
	public ICursorInteractable heldInteractable;
	
	/// <summary>
	/// Pop-up types in this list count as switched off. SetPopUpTypeActive keeps each type in it at
	/// most once.
	/// </summary>
	public List<InfoPopUpType> popUpTypeInactiveList;
	
	public float popUpTimer = 0f;
	
	public bool showComboPopUp = true;
	
	public bool canPickUpTokens = true;
	
	#endregion

	#region Events

	public event System.Action OnStartAttackDrag;
	public event Action<bool> OnEndAttackDrag;

	#endregion
	
	#region Properties
	
	public RBGamePadCursor gamePadCursor { get; private set; }

	#endregion

	#region Constructors/Destructor

	/// <summary>
	/// gameModel must be assigned before this runs, because the gamepad cursor and two
	/// subscriptions read it.
	/// </summary>
	public override void Init()
	{
		base.Init();
		
		popUpTypeInactiveList = new List<InfoPopUpType>();
		
		// GamePad
		gamePadCursor = new RBGamePadCursor(gameModel.scene);
		
		// Subscriptions
		gameModel.StateMachine.OnStateChanged += HandleOnChangeState;
		gameModel.playerManager.OnChangeActivePlayer += HandleOnChangeActivePlayer;

		slotView.OnSlotFilled += HandleOnSlotFilled;
		slotView.OnSlotEmptied += HandleOnSlotEmptied;

		// The state machine starts in RBInactiveCursorState, so the mouse path does nothing until
		// SetActive(true) or an attack-to-play state change.
		CreateStateMachine();
	}

	/// <summary>
	/// Unsubscribes exactly what Init subscribed. Skipping this would leave the handlers attached
	/// to the model and slot view after the cursor dies.
	/// </summary>
	public override void Die()
	{
		base.Die();
		gamePadCursor.Die();
		
		gameModel.StateMachine.OnStateChanged -= HandleOnChangeState;
		gameModel.playerManager.OnChangeActivePlayer -= HandleOnChangeActivePlayer;
		
		slotView.OnSlotFilled -= HandleOnSlotFilled;
		slotView.OnSlotEmptied -= HandleOnSlotEmptied;
	}

	#endregion

	#region Public Methods

	public void SetPopUpTypeActive(InfoPopUpType popUpType, bool isActive)
	{
		// The Contains checks prevent duplicates. Deactivating the same type twice adds it once,
		// so a single reactivation removes it.
		if (isActive == true && popUpTypeInactiveList.Contains(popUpType) == true)
		{
			popUpTypeInactiveList.Remove(popUpType);
		}
		else if (isActive == false && popUpTypeInactiveList.Contains(popUpType) == false)
		{
			popUpTypeInactiveList.Add(popUpType);
		}
	}

	public void ChangeHeldInteractable(ICursorInteractable _heldInteractable)
	{
		heldInteractable = _heldInteractable;
	}

	#endregion

	#region EventHandlers

	/// <summary>
	/// A card entering the cursor's slot moves to the "Cursor" sorting layer and goes back to
	/// "Default" when the slot empties. Slotted objects that are not RBCardView are ignored.
	/// </summary>
	private void HandleOnSlotFilled(ISlottableView slottedObject)
	{
		var cardView = slottedObject as RBCardView;
		if (cardView != null)
		{
			cardView.SetSpriteSortLayer("Cursor");
		}
	}

	private void HandleOnSlotEmptied(ISlottableView slottedObject)
	{
		var cardView = slottedObject as RBCardView;
		if (cardView != null)
		{
			cardView.SetSpriteSortLayer("Default");
		}
	}

	/// <summary>
	/// The cursor's owner follows the active robot's controller. The direct cast throws
	/// InvalidCastException if the new active player is not an RBRobot.
	/// </summary>
	private void HandleOnChangeActivePlayer(ICardGamePlayer _lastActivePlayer, ICardGamePlayer _newActivePlayer)
	{
		var newActiveRobot = (RBRobot)_newActivePlayer;
		owner = newActiveRobot.Controller;
	}
	
	#endregion

	#region Custom Functions

	/// <summary>
	/// Both checks run independently. A change from attack to play only matches the first, and any
	/// change into an attack state matches the second.
	/// </summary>
	protected virtual void HandleOnChangeState(Type lastState, Type newState)
	{
		if (TypeX.IsTypeOf<RBAttackState>(lastState) == true && TypeX.IsTypeOf<RBPlayState>(newState) == true)
		{
			stateMachine.ChangeState("RBPlayCursorState");
		}
		
		if (TypeX.IsTypeOf<RBAttackState>(newState) == true)
		{
			stateMachine.ChangeState("RBInactiveCursorState");
		}
	}
	
	/// <summary>
	/// In gamepad mode neither base.Loop nor the state machine is updated, so the mouse-path state
	/// stays frozen until the input mode changes back.
	/// </summary>
	public override void Loop()
	{
		if (PersistentMonoSingleton<UIInputManager>.Instance.IsGamepadInputMode == true)
		{
			gamePadCursor.Update(Time.deltaTime);
		}
		else
		{
			base.Loop();
			stateMachine.Update(Time.deltaTime);
		}
	}

	/// <summary>
	/// The same flag is forwarded to the gamepad cursor, so both input paths are switched together.
	/// </summary>
	public void SetActive(bool isActive)
	{
		if (isActive == true)
		{
			stateMachine.ChangeState("RBPlayCursorState");
		}
		else
		{
			stateMachine.ChangeState("RBInactiveCursorState");
		}
		gamePadCursor.SetActive(isActive);
	}

	public void SetCanPickUpTokens(bool canPickUp)
	{
		canPickUpTokens = canPickUp;
	}

	private void CreateStateMachine()
	{
		stateMachine = new StateMachineRBCursor(this, new RBInactiveCursorState());
		stateMachine.AddState(new RBPlayCursorState());
	}

	/// <summary>
	/// With no subscribers, dispatching does nothing.
	/// </summary>
	public void DispatchOnStartAttackDrag()
	{
		if (OnStartAttackDrag != null)
			OnStartAttackDrag.Invoke();
	}

	public void DispatchOnEndAttackDrag(bool canStartAttack)
	{
		if (OnEndAttackDrag != null)
			OnEndAttackDrag.Invoke(canStartAttack);
	}

	#endregion
}
