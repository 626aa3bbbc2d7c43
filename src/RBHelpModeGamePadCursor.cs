/*
 * Gamepad help mode that places the battle's interactables on a 16 by 3 grid and moves a selection
 * over it with directional input. The constructor fills the grid, switches on info outlines and
 * creates the cursor view. Init then places the selection and shows the view, and Destroy undoes
 * all three. Each index change swaps outlines, moves the cursor view and shows either robot info
 * or a generic pop-up for the new cell. Any of the four action buttons raises OnCancel.
 */
using System;
using CardGame;
using UnityEngine;

public class RBHelpModeGamePadCursor
{
	#region Members

	/// <summary>
	/// Columns: 0 holds flee, taunt and energy. The robots sit at 2 and 14 (16 - 2), and end turn
	/// sits at 15.
	/// </summary>
	private const int GridNumItemsX = 16;
	/// <summary>
	/// Rows: 0 holds robots and flee, 1 holds augments and taunt, and 2 holds action cards, the new
	/// card button, energy and end turn.
	/// </summary>
	private const int GridNumItemsY = 3;

	private RGamePadGrid<ICursorInteractable> gamePadGrid;
	private RBScene scene;

	#endregion

	#region Events

	public event Action<RBRobotSlotView> OnShowRobotInfo;
	public event Action OnHideRobotInfo;
	public event Action OnCancel;

	#endregion

	#region Properties

	public RBGamePadCursorView gamepadCursorView { get; private set; }

	#endregion

	#region Constructor/Destructor

	public RBHelpModeGamePadCursor(RBScene scene)
	{
		this.scene = scene;

		// Create the grid
		gamePadGrid = new RGamePadGrid<ICursorInteractable>(GridNumItemsX, GridNumItemsY);
		gamePadGrid.OnIndexChanged += HandleOnIndexChanged;

		// Create the grid stuff
		CreateGrid();
		// Every cell that implements IInfoPopUpInteractable gets its outline switched on.
		// HandleOnIndexChanged later switches off only the selected cell's outline, so the missing
		// outline marks the selection.
		SetOutlinesActive(true);

		// Create grid hover
		gamepadCursorView = UnityEngine.Object.Instantiate(MonoSingleton<RAssetDatabase>.Instance.battleObjectDatabase.gamePadCursor).GetComponent<RBGamePadCursorView>();
		gamepadCursorView.Init(false);
	}

	#endregion
	
	#region Public Methods

	public void Init()
	{
		// Column 2, row 0 is the cell CreateGrid gives to the robot on the left.
		gamePadGrid.SetCurrentIndex(2, 0);
		gamepadCursorView.UpdateInteractable(gamePadGrid.Current);

		gamepadCursorView.SetActive(true);
	}

	/// <summary>
	/// Switches off the outline on every grid cell, including the selected one, before the view is
	/// destroyed.
	/// </summary>
	public void Destroy()
	{
		SetOutlinesActive(false);
		UnityEngine.Object.Destroy(gamepadCursorView.gameObject);
		gamePadGrid.OnIndexChanged -= HandleOnIndexChanged;
	}

	/// <summary>
	/// At most one direction moves per call, checked in the order left, right, up, down. The cancel
	/// check runs whether or not a move happened.
	/// </summary>
	public void UpdateCursor()
	{
		if (PersistentMonoSingleton<UIInputManager>.Instance.inputController.GetIsLeft())
		{
			gamePadGrid.MoveOnX(-1);
		}
		else if (PersistentMonoSingleton<UIInputManager>.Instance.inputController.GetIsRight())
		{
			gamePadGrid.MoveOnX(1);
		}
		else if (PersistentMonoSingleton<UIInputManager>.Instance.inputController.GetIsUp())
		{
			// Negative Y moves toward row 0, the robot row.
			gamePadGrid.MoveOnY(-1);
		}
		else if (PersistentMonoSingleton<UIInputManager>.Instance.inputController.GetIsDown())
		{
			gamePadGrid.MoveOnY(1);
		}

		// Check cancelled
		if (CheckHasCancelled() == true)
		{
			if (OnCancel != null)
				OnCancel.Invoke();
		}
	}

	#endregion
	
	#region Private Methods

	private void SetOutlinesActive(bool isActive)
	{
		for (int x = 0; x < gamePadGrid.gridNumItemsX; x++)
		{
			for (int y = 0; y < gamePadGrid.gridNumItemsY; y++)
			{
				var interactable = gamePadGrid.orderedGrid[x, y] as IInfoPopUpInteractable;
				if (interactable != null)
					interactable.popUpAnchor.SetInfoPopUpOutlineActive(isActive);
			}
		}
	}

	/// <summary>
	/// Any of Action1 to Action4 counts as cancel, so no button confirms anything in this mode.
	/// </summary>
	private bool CheckHasCancelled()
	{
		if (PersistentMonoSingleton<UIInputManager>.Instance.inputController.GetActionDown(InputController.ButtonName.Action1) == true)
		{
			return true;
		}
		if (PersistentMonoSingleton<UIInputManager>.Instance.inputController.GetActionDown(InputController.ButtonName.Action2) == true)
		{
			return true;
		}
		if (PersistentMonoSingleton<UIInputManager>.Instance.inputController.GetActionDown(InputController.ButtonName.Action3) == true)
		{
			return true;
		}
		if (PersistentMonoSingleton<UIInputManager>.Instance.inputController.GetActionDown(InputController.ButtonName.Action4) == true)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Cells that are never assigned keep their default value.
	/// </summary>
	private void CreateGrid()
	{
		// Fill the grid
		gamePadGrid.orderedGrid[0, 0] = scene.view.view.battlefield.fleeButtonInteractable;

		// Taunt
		if (scene.view.view.gameHUDView.showTauntButton == true)
		{
			gamePadGrid.orderedGrid[0, 1] = scene.view.view.battlefield.tauntButtonInteractable;
		}

		var robotSlots = scene.view.view.battlefield.robots.robotSlots;
		for (int i = 0; i < robotSlots.Count; i++)
		{
			var robotSlot = robotSlots[i];
			// The robot on the left goes to column 2, and the other to column 14.
			int gridXRobot = robotSlot.model.isOnLeft ? 2 : (gamePadGrid.gridNumItemsX - 2);
			gamePadGrid.orderedGrid[gridXRobot, 0] = robotSlot;

			// Fill Augments
			var augments = robotSlot.UI.augmentHolder.augmentViewList;
			for (int j = 0; j < augments.Count; j++)
			{
				// Left augments run rightward from column 2: j=0 goes to 2 and j=1 to 3. The other
				// robot's augments end at column 14: with 3 augments, j=0 goes to 16-3-1=12, j=1
				// to 13 and j=2 to 14.
				int gridX = robotSlot.model.isOnLeft ? (2 + j) : (gamePadGrid.gridNumItemsX - (augments.Count - j) - 1);
				var augment = augments[j];
				gamePadGrid.orderedGrid[gridX, 1] = augment;
			}
		}

		// Fill ActionCards
		var actionCardViews = scene.view.view.dock.cards.actionCards.RetrieveCardViewList();
		for (int i = 0; i < actionCardViews.Count; i++)
		{
			// Card i goes to column i+1, because column 0 of this row is the energy wheel. Three
			// cards fill columns 1 to 3.
			int gridX = i + 1;
			var actionCard = actionCardViews[i];

			gamePadGrid.orderedGrid[gridX, 2] = actionCard;
		}

		// New card
		var newCardButtonManager = scene.view.view.dock.cards.actionCards.newCardButton;
		if (newCardButtonManager != null)
		{
			// The new card button goes just after the last card. With 3 cards it lands in column
			// 4.
			int gridX = actionCardViews.Count + 1;
			gamePadGrid.orderedGrid[gridX, 2] = (RBNewCardButton)newCardButtonManager.button;
		}

		// Energy
		gamePadGrid.orderedGrid[0, 2] = scene.view.view.dock.energyWheel.GetComponent<StandardInfoPopUpInteractable>();

		// EndTurn
		gamePadGrid.orderedGrid[gamePadGrid.gridNumItemsX - 1, 2] = scene.view.view.dock.endTurnButton.GetComponent<StandardInfoPopUpInteractable>();
	}

	/// <summary>
	/// Restores the previous cell's outline and removes the current one's, then moves the cursor
	/// view. It then tests the current cell against robot slot, card view, augment, flee button,
	/// standard pop-up and new card button in that order, and only the first match acts. A cell
	/// matching none of these types only gets the outline and view update.
	/// </summary>
	private void HandleOnIndexChanged()
	{
		if (gamePadGrid.Previous != null)
		{
			var previousInteractable = gamePadGrid.Previous as IInfoPopUpInteractable;
			if (previousInteractable != null)
			{
				previousInteractable.popUpAnchor.SetInfoPopUpOutlineActive(true);
			}
		}

		var currentInteractable = gamePadGrid.Current as IInfoPopUpInteractable;
		if (currentInteractable != null)
		{
			currentInteractable.popUpAnchor.SetInfoPopUpOutlineActive(false);
		}

		gamepadCursorView.UpdateInteractable(gamePadGrid.Current);


		var CurrentRobotInteractable = gamePadGrid.Current as RBRobotSlotView;
		var CurrentCardView = gamePadGrid.Current as RBCardView;
		var CurrentRobotAugmentView = gamePadGrid.Current as RBRobotAugmentView;
		var fleeButton = gamePadGrid.Current as FleeButtonInfoPopUpInteractable;
		var newCardButton = gamePadGrid.Current as RBNewCardButton;
		var standardInfoPopUpInteractable = gamePadGrid.Current as StandardInfoPopUpInteractable;
		if (CurrentRobotInteractable != null)
		{
			RBMessageBus.DispatchOnHideInfoPopUp();

			if (OnShowRobotInfo != null)
				OnShowRobotInfo.Invoke(CurrentRobotInteractable);
		}
		else if (CurrentCardView != null)
		{
			if (OnHideRobotInfo != null)
				OnHideRobotInfo.Invoke();
			
			RBMessageBus.DispatchOnShowInfoPopUp(CurrentCardView, 0f);
		}
		else if (CurrentRobotAugmentView != null)
		{
			if (OnHideRobotInfo != null)
				OnHideRobotInfo.Invoke();
			
			RBMessageBus.DispatchOnShowInfoPopUp(CurrentRobotAugmentView, 0f);
		}
		else if (fleeButton != null)
		{
			if (OnHideRobotInfo != null)
				OnHideRobotInfo.Invoke();

			RBMessageBus.DispatchOnShowInfoPopUp(fleeButton, 0f);
		}
		else if (standardInfoPopUpInteractable != null)
		{
			if (OnHideRobotInfo != null)
				OnHideRobotInfo.Invoke();

			RBMessageBus.DispatchOnShowInfoPopUp(standardInfoPopUpInteractable, 0f);
		}
		else if (newCardButton != null)
		{
			if (OnHideRobotInfo != null)
				OnHideRobotInfo.Invoke();
			
			RBMessageBus.DispatchOnShowInfoPopUp(newCardButton, 0f);
		}
	}

	#endregion
}
