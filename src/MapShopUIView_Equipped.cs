/*
 * Shows a robot's equipped augments as draggable panels in separate map and battle slot rows, plus
 * a fixed heart icon. Init must run first: it collects the slots from the holders and creates the
 * panel list that UpdateList, Swap and RemoveList work on. UpdateList rebuilds every panel from
 * the robot's augment manager and keeps surviving panels in their previous order. The highlight
 * methods recolour the connecting lines and toggle slot outlines for one row at a time.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MapShopUIView_Equipped : MapShopUIView_EquipPanel
{
    public Transform mapSlotHolder;
	public Transform battleSlotHolder;

	public Transform heartSlotHolder;

	public AugmentUISlot[] mapSlotList { get; private set; } 

	public AugmentUISlot[] battleSlotList { get; private set; } 

	public Image heartSlot { get; private set; } 

	public Image[] mapLines;
	public Image[] battleLines;
	
	RRobot robot;

	public override EquipPanelType equipType
	{
		get { return EquipPanelType.Equip; }
	}
	
	public List<PickAndDropAugment> augmentList{ get; private set; }

	public void Init(RRobot robot)
	{
		this.robot = robot;

		augmentList = new List<PickAndDropAugment>();
		// Slots come in hierarchy order and include inactive ones, so this order decides which
		// slot each augment fills.
		mapSlotList = mapSlotHolder.GetComponentsInChildren<AugmentUISlot>(true);
		battleSlotList = battleSlotHolder.GetComponentsInChildren<AugmentUISlot>(true);
		// The heart icon is the first Image, active or not, under the holder's child named Anchor;
		// its sprite is a clone of the heart augment's sprite.
		heartSlot = heartSlotHolder.transform.Find("Anchor").GetComponentsInChildren<Image>(true)[0];
		var heartAugmentId = robot.augmentManager.heartAugment.augmentData.id;
		heartSlot.sprite = GameObject.Instantiate(MonoSingleton<RAssetDatabase>.Instance.augmentViewDatabase.RetrieveAugmentById(heartAugmentId)) as Sprite;
	}

	public int MaxEquippabeAugmentsOfEachType
	{
		get
		{
			int mapSlots = mapSlotList.Length;
			int battleSlots = battleSlotList.Length;
			// The smaller of the two slot counts, e.g. 3 map and 4 battle slots give 3.
			return mapSlots >= battleSlots ? battleSlots : mapSlots;
		}
	}
	
	public void UpdateList()
	{
		int mapSlotsInNormalAugmentSlots = 0;
		int battleSlotsInNormalAugmentSlots = 0;

		List<AugmentModel> panelAugmentModels = new List<AugmentModel>();
		List<AugmentModel> equippedAugments = robot.augmentManager.RetrieveEquippedAugmentListExcludingHeartAugment();

		// Models of panels that are still equipped are collected before the panels are destroyed,
		// so they keep their old order; e.g. panels A,B with B,C now equipped gives the order B,C.
		foreach (var augmentPanel in augmentList) {
			if (equippedAugments.Contains(augmentPanel.model))
				panelAugmentModels.Add(augmentPanel.model);
		}
		
		RemoveList();

		foreach (var augment in equippedAugments) {
			if(!panelAugmentModels.Contains(augment))
				panelAugmentModels.Add(augment);
		}
		
		foreach (AugmentModel augment in panelAugmentModels) {
			AugmentUISlot slot;

			// Map augments take the next map slot and all others take the next battle slot, with
			// each row filling from its first slot.
			if (augment.augmentData.IsMap)
			{
				slot = mapSlotList[mapSlotsInNormalAugmentSlots];
				mapSlotsInNormalAugmentSlots++;
			}
			else // AugmentTypes.BATTLE
			{
				slot = battleSlotList[battleSlotsInNormalAugmentSlots];
				battleSlotsInNormalAugmentSlots++;
			}

			PickAndDropAugment pickAndDropAugment = GameObject.Instantiate(MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase.pickAndDropAugmentPrefab).GetComponent<PickAndDropAugment>();
			pickAndDropAugment.Init(slot, augment, false);
			pickAndDropAugment.transform.SetParent(slot.transform);
			pickAndDropAugment.transform.localPosition = Vector3.zero;

			augmentList.Add (pickAndDropAugment);
		}
	}

	public void Swap(AugmentModel equippedAugment, AugmentModel unequippedAugment)
	{
		// Only the model of the first matching panel changes; its icon and slot are left as they
		// were.
		foreach (var pickAndDropAugment in augmentList) {
			if(pickAndDropAugment.model == equippedAugment)
			{
				pickAndDropAugment.SetModel(unequippedAugment);
				break;
			}
		}
	}
	
	public void RemoveList()
	{
		foreach(PickAndDropAugment augmentPanel in augmentList)
		{
			// Each slot is emptied before its panel is destroyed, and the list is cleared so later
			// calls never touch destroyed panels.
			augmentPanel.slot.Empty();
			GameObject.Destroy(augmentPanel.gameObject);
		}
		augmentList.Clear();
	}
	
	public void ShowMapHighLight (bool show)
	{
		foreach(Image image in mapLines)
		{
			image.color = show ? Color.yellow : Color.white;
		}

		foreach(AugmentUISlot slot in mapSlotList)
		{
			slot.ShowOutline(show);
		}
	}

	public void ShowBattleHighLight (bool show)
	{
		foreach(Image image in battleLines)
		{
			image.color = show ? Color.yellow : Color.white;
		}
		
		foreach(AugmentUISlot slot in battleSlotList)
		{
			slot.ShowOutline(show);
		}
	}

	public AugmentUISlot RetrieveFirstEmptyMapSlot()
	{
		foreach (AugmentUISlot slot in mapSlotList) {
			if(slot.IsEmpty)
			{
				return slot;
			}
		}
		return null; 
	}

	public AugmentUISlot RetrieveFirstEmptyBattleSlot()
	{
		foreach (AugmentUISlot slot in battleSlotList) {
			if(slot.IsEmpty)
			{
				return slot;
			}
		}
		return null; 
	}
}
