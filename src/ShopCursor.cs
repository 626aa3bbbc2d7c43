/*
 * Mouse drag-and-drop for shop augment panels, driven by calling UpdateCursor each frame. A press
 * over a panel starts a drag and the panel follows the pointer. On release, a raycast finds the
 * equip panel and augment panel under the pointer and raises a swap, equip or unequip event. While
 * no drag is in progress, it times how long the pointer rests over panels and raises popup events.
 */
using System;
using UnityEngine;

public class ShopCursor
{
    bool inDrag;

    PickAndDropAugment currentAugment;

    RRobot robot;

    MapShopUIView_Customise customiseMenu;

    public event Action<PickAndDropAugment> OnShowPopUp;

    public event Action OnHidePopUp;

    public event Action<AugmentModel> OnEquip;

    public event Action<AugmentModel> OnUnequip;

    public event Action<AugmentModel, AugmentModel> OnSwap;
	
    float currentHoverTime;

    PickAndDropAugment currentHoverAugment;

    bool isActive = true;
	
    public void Init (RRobot robot, MapShopUIView_Customise customiseMenu) 
    {
		this.robot = robot;
		this.customiseMenu = customiseMenu;
    }
	
    public void SetCursorActive(bool isActive)
    {
        this.isActive = isActive;
    }

    public void UpdateCursor ()
    {
		if(!isActive) return;
		
		// On Drag
		if(Input.GetMouseButton(0) && inDrag)
		{			
			Vector3 pos = ScreenDimension.ScreenToWorldPosition(UICamera.menuCamera, Input.mousePosition);
			currentAugment.transform.position = pos*ScreenDimension.screenSize;
		}

		// On press
		if(Input.GetMouseButtonDown(0))
		{			
			PickAndDropAugment pickDropAugment = RetrievePickAndDropAugment();			
			if(pickDropAugment != null)
			{
				inDrag = true;
				currentAugment = pickDropAugment;
				// Reparenting lifts the dragged panel out of its slot while it moves.
				currentAugment.transform.SetParent(customiseMenu.customizePanelAugmentInfo.transform);

                MonoSingleton<AudioManager>.Instance.PlaySFX(MonoSingleton<GeneralAudioDatabase>.Instance.PickUp, MonoSingleton<GeneralAudioDatabase>.Instance.PickUpLevel);
				
				customiseMenu.ShowHighLight(pickDropAugment);
			}
		}
		
		// On release
		if(Input.GetMouseButtonUp(0))
		{
			inDrag = false;
			customiseMenu.HideHighLight();

			if(currentAugment != null)
			{
				MapShopUIView_EquipPanel equipPanel = RetrieveEquipPanel();

				if(equipPanel != null)
				{
					if(equipPanel.equipType == EquipPanelType.Equip)
					{
						// The dragged panel is under the pointer too, so it is excluded when
						// looking for a swap target.
						PickAndDropAugment pickAndDropAugment = RetrievePickAndDropAugment();

						// A swap needs a different panel of the same type and a drag that started
						// in an unequipped slot; any other drop here equips.
						if(pickAndDropAugment != null && pickAndDropAugment != currentAugment && pickAndDropAugment.model.augmentData.type == currentAugment.model.augmentData.type && currentAugment.slot.IsUnequipped)
						{
							OnSwap(currentAugment.model, pickAndDropAugment.model);
						}
						else if(OnEquip != null)
						{
							OnEquip(currentAugment.model);
						}
					}
					else if(equipPanel.equipType == EquipPanelType.Unequip)
					{
						PickAndDropAugment pickAndDropAugment = RetrievePickAndDropAugment();

						// Mirror of the equip case: the hovered model is passed first and the
						// dragged equipped one second.
						if(pickAndDropAugment != null && pickAndDropAugment != currentAugment && pickAndDropAugment.model.augmentData.type == currentAugment.model.augmentData.type && currentAugment.slot.IsEquipped)
						{
							OnSwap(pickAndDropAugment.model, currentAugment.model);
						}
						else if(OnUnequip != null)
						{
							OnUnequip(currentAugment.model);
						}
					}

                    MonoSingleton<AudioManager>.Instance.PlaySFX(MonoSingleton<GeneralAudioDatabase>.Instance.Drop,MonoSingleton<GeneralAudioDatabase>.Instance.DropLevel);
				}
                else
				{
					// A drop outside both panels raises no event and plays no drop sound; the
					// menu's data is updated instead.
					customiseMenu.UpdateData();
				}

				currentAugment = null;
			}
		}

		// On hover
		if(!inDrag)
		{
			PickAndDropAugment pickAndDropAugment = RetrievePickAndDropAugment();

			if(pickAndDropAugment != null)
			{
				// Time accumulates across moves between panels and resets only when no panel is
				// under the pointer.
				currentHoverTime += Time.deltaTime;
				currentHoverAugment = pickAndDropAugment;
			}
			else
			{
				currentHoverTime = 0f;
				currentHoverAugment = null;

				if(OnHidePopUp != null)
				{
					OnHidePopUp();
				}
			}

            // After half a second, the popup event is raised every frame for as long as hovering
            // continues.
            if(currentHoverTime > 0.5f && currentHoverAugment != null)
			{
				OnShowPopUp(currentHoverAugment);
			}
		}
		else
		{
			currentHoverTime = 0f;

			if(OnHidePopUp != null)
			{
				OnHidePopUp();
			}
		}
	}
	
	/// <summary>
	/// Returns the slot on the nearest hit within 100 units, or null.
	/// </summary>
	AugmentUISlot RetrieveUISlot()
	{	
		RaycastHit hit;
		AugmentUISlot slot = null;
		
		Ray ray = UICamera.menuCamera.ScreenPointToRay(Input.mousePosition);	
		
		if (Physics.Raycast(ray, out hit, 100f))
		{
			slot = hit.collider.GetComponent<AugmentUISlot>();
		}		
		return slot;
	}

	PickAndDropAugment RetrievePickAndDropAugment()
	{	
		Ray ray = UICamera.menuCamera.ScreenPointToRay(Input.mousePosition);	
		// RaycastAll returns hits in no set order, so the first panel found may not be the
		// nearest.
		RaycastHit[] hits = Physics.RaycastAll(ray, 100f);
		
		for (int i = 0; i < hits.Length; i++)
		{
			PickAndDropAugment pickAndDropAugment = hits[i].collider.GetComponent<PickAndDropAugment>();
			if(pickAndDropAugment != null)
			{
				return pickAndDropAugment;
			}
		}
		return null;
	}
	
	MapShopUIView_EquipPanel RetrieveEquipPanel()
	{	
		Ray ray = UICamera.menuCamera.ScreenPointToRay(Input.mousePosition);	
		RaycastHit[] hits = Physics.RaycastAll(ray, 100f);
		
		for (int i = 0; i < hits.Length; i++)
		{
			MapShopUIView_EquipPanel equipPanel = hits[i].collider.GetComponent<MapShopUIView_EquipPanel>();
			if(equipPanel != null)
			{
				return equipPanel;
			}
		}
		return null;
	}
}
