/*
 * Shows a robot's unequipped augments as draggable panels in one slot grid, using the same rebuild
 * pattern as the equipped panel. Init must run before UpdateList, Swap or RemoveList, since it
 * creates the panel list and gathers the slots in hierarchy order.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MapShopUIView_Unequipped : MapShopUIView_EquipPanel
{
	public AugmentUISlot[] slotList{ get; private set; }

	public List<PickAndDropAugment> augmentList{ get; private set; }

	public GameObject slotHolder;

	public Image[] lineList;

	RRobot robot;

	public override EquipPanelType equipType
	{
		get { return EquipPanelType.Unequip; }
	}

	public void Init(RRobot robot)
	{
		this.robot = robot;
		
		augmentList = new List<PickAndDropAugment>();
		slotList = slotHolder.GetComponentsInChildren<AugmentUISlot>(true);
	}

	public void UpdateList()
	{
		int currentSlots = 0;   // keeps track of what slot to use

		List<AugmentModel> augments = robot.augmentManager.RetrieveUnequippedAugmentList();
		var panelAugmentList = new List<AugmentModel>();

		// Surviving panels keep their order, and augments new to the list are appended after them.
		foreach (var augmentPanel in augmentList) {
			if (augments.Contains(augmentPanel.model))
				panelAugmentList.Add(augmentPanel.model);
		}

		RemoveList();

		foreach (var augment in augments)
		{
			if(!panelAugmentList.Contains(augment))
				panelAugmentList.Add(augment);
		}
		
		foreach (AugmentModel augment in panelAugmentList) {
            // Once every slot is used the loop stops, so extra unequipped augments get no panel;
            // e.g. 12 slots and 15 augments shows only the first 12.
            if (currentSlots < slotList.Length) {
                AugmentUISlot slotUI = slotList[currentSlots];
                currentSlots++;

                // The manager's new flag decides whether the panel shows its new tag.
                bool isNew = robot.augmentManager.IsAugmentNew(augment);
				
                PickAndDropAugment pickAndDropAugment = GameObject.Instantiate(MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase.pickAndDropAugmentPrefab).GetComponent<PickAndDropAugment>();
                pickAndDropAugment.Init(slotUI, augment, isNew);
                pickAndDropAugment.transform.SetParent(slotUI.transform);
                pickAndDropAugment.transform.localPosition = Vector3.zero;
                augmentList.Add(pickAndDropAugment);
            }
            else {
                break;
            }
        }
	}

	public void Swap(AugmentModel unequippedAugment, AugmentModel equippedAugment)
	{
		foreach (var pickAndDropAugment in augmentList) {
			// As in the equipped panel, only the first matching panel's model reference is
			// replaced.
			if(pickAndDropAugment.model == unequippedAugment)
			{
				pickAndDropAugment.SetModel(equippedAugment);
				break;
			}
		}
	}

	public void RemoveList()
	{
		foreach(PickAndDropAugment augmentPanel in augmentList)
		{
			augmentPanel.slot.Empty();
			GameObject.Destroy(augmentPanel.gameObject);
		}
		augmentList.Clear();
	}

	public void ShowHighLight (bool show)
	{
		foreach(Image image in lineList)
		{
			// Yellow lines and slot outlines mark this panel as a drop target; false restores
			// white lines and hides the outlines.
			image.color = show ? Color.yellow : Color.white;
		}
		foreach(AugmentUISlot slot in slotList)
		{
			slot.ShowOutline(show);
		}
	}
}
