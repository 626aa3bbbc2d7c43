/*
 * Gamepad cursor for the augment shop: it gathers every equipped and unequipped panel, lays them
 * out in a navigation grid and stays on the current one. Init must run first to create the grid
 * and a state machine whose states read input and call MoveX, MoveY and the dispatch methods. When
 * the grid reports an index change, the popup is hidden, the cursor moves onto the new panel and
 * the hover timer resets. With popup help on, one second of hovering raises OnShowPopUp.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class RMGamePadShopCursor : MonoBehaviour {
	
	
	private float currentHoverTime;
	
	private bool isPopUpHelpEnabled;

	private const int UnequippedNumItemsX = 3; 
	
	private const int TotalNumItemsX = 5;
	private const int TotalNumItemsY = 4;

	public GameObject mapCursor;
	public GameObject battleCursor;

	public event System.Action<PickAndDropAugment> OnShowPopUp;

	public event System.Action OnHidePopUp;

	public event System.Action<AugmentModel> OnEquip;

	public event System.Action<AugmentModel> OnUnequip;

	private RGamePadGrid<PickAndDropAugment> gamePadGrid;
	
	public List<PickAndDropAugment> augmentList { get; set; } 
	
	public MapShopUIView_Customise customiseMenu { get; private set; }

	public StateMachine<RMGamePadShopCursor> stateMachine { get; private set; }
	
	public bool isActive { get; private set; }
	
	public void Init(MapShopUIView_Customise customiseMenu)
	{
		this.customiseMenu = customiseMenu;
		gamePadGrid = new RGamePadGrid<PickAndDropAugment>(TotalNumItemsX,TotalNumItemsY);
		gamePadGrid.OnIndexChanged += HandleOnIndexChanged;
		stateMachine = new StateMachine<RMGamePadShopCursor>(this,new RMShopCursorActiveState());
		isPopUpHelpEnabled = GameSaveManager.RetrieveBoolValue(GameSaveDataId.isPopUpHelpEnabled);
	}
	
	public void SetActive(bool isActive)
	{
		this.isActive = isActive;
		gameObject.SetActive(isActive);

		if (isActive)
		{
			SetCurrentIndex();
		}
		else
		{
			customiseMenu.HideHighLight();
		}
	}

	private void HandleOnIndexChanged()
	{
		if (OnHidePopUp != null)
		{
			OnHidePopUp();
		}
		SetCurrentIndex();
	}
	
	private void Update () 
	{
		stateMachine.Update(Time.deltaTime);
		currentHoverTime += Time.deltaTime;

		// The timer is not reset here, so after one second the popup event fires every frame until
		// the index changes.
		if (isPopUpHelpEnabled && currentHoverTime >= 1f)
		{
			if (OnShowPopUp != null)
			{
				OnShowPopUp(CurrentAugment);
			}
		}
	
	}

	public void SetCurrentIndex()
	{
		// Does nothing while the cursor is inactive or there are no panels.
		if (!isActive || augmentList.Count == 0) return;

		// Parenting the cursor to the panel's cursor holder keeps it on the panel as the panel
		// moves.
		transform.SetParent(CurrentAugment.cursorHolder);
		transform.position = CurrentAugment.transform.position;
		UpdateGamePadCursorImage();
		customiseMenu.ShowHighLight(CurrentAugment);
		if (OnHidePopUp != null)
		{
			OnHidePopUp();
		}
		currentHoverTime = 0f;
	}

	private void UpdateGamePadCursorImage()
	{
		mapCursor.SetActive(CurrentAugment.model.augmentData.IsMap);
		battleCursor.SetActive(CurrentAugment.model.augmentData.IsBattle);
	}

	
	public void MoveX(int direction)
	{
		gamePadGrid.MoveOnX(direction);
	}

	public void MoveY(int direction)
	{
		gamePadGrid.MoveOnY(direction);
	}

	public void UpdateAugmentList()
	{
		// Equipped panels are listed before unequipped ones; if there are none at all, the grid
		// and index keep their previous contents.
		augmentList = new List<PickAndDropAugment>();
		augmentList.AddRange(customiseMenu.equippedPanel.augmentList);
		augmentList.AddRange(customiseMenu.unequippedPanel.augmentList);
		
		if (augmentList.Count > 0)
		{
			CreateOrderedGrid();
			SetCurrentIndex();
		}
	}

	public void DispatchOnEquip()
	{
		if (OnEquip != null)
		{
			OnEquip(CurrentAugment.model);
		}
	}
	
	public void DispatchOnUnequip()
	{
		if (OnUnequip != null)
		{
			OnUnequip(CurrentAugment.model);
		}
	}
	
	public PickAndDropAugment CurrentAugment
	{
		get { return gamePadGrid.Current; }
	}

	private void CreateOrderedGrid()
	{
		int numMapsEquipped = 0;
		int numBattlesEquipped = 0;
		int numUnequipped = 0;
		
		gamePadGrid.ClearGrid();
		
		foreach (PickAndDropAugment panel in augmentList)
		{
			if (panel.slot.IsUnequipped)
			{
				// Unequipped panels fill the first grid index in groups of four along the second,
				// e.g. the fifth goes to [1,0]; equipped battle panels use first index 3 and map
				// panels use 4.
				int row = (int)(numUnequipped / TotalNumItemsY);
				int col = numUnequipped % TotalNumItemsY;
				gamePadGrid.orderedGrid[row,col] = panel;
				numUnequipped++;
			}
			else if (panel.slot.IsBattle)
			{
				gamePadGrid.orderedGrid[TotalNumItemsX-2,numBattlesEquipped] = panel;
				numBattlesEquipped++;
			}
			else
			{
				gamePadGrid.orderedGrid[TotalNumItemsX-1,numMapsEquipped] = panel;
				numMapsEquipped++;
			}
		}

		gamePadGrid.SetFirstIndex();
	}
}
