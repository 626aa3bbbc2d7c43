/*
 * Runs the shop's sell sub-menu for the robot's owned augments. Init stores the robot and shop
 * data, fills the item list, subscribes to list and info clicks, and selects the first item
 * button. Clicking an item shows it in the info panel, and the info panel's button sells it.
 * Selling unequips the augment if needed, removes it from the owned list and raises OnSellItem
 * with its shop id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MapShopUIView_Sell : MonoBehaviour {
    public event Action<string, ShopItemData> OnSellItem;

    public GameObject noItems;
    public Text noItemsTitle;
    public MapShopUIView_SellItemList itemList;
    public MapShopUIView_ItemInfo itemInfo;

    private RRobot robot;
    private bool isActive;

    ShopData shopData;

    public void Init(RRobot robot, ShopData shopData)
    {
        this.robot = robot;
        this.shopData = shopData;
        itemList.Init(robot, shopData);
        UpdateList();

        noItemsTitle.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_shop_noItems").ToUpper();

        itemList.OnItemClick += OnItemClick;
        itemInfo.OnItemClick += OnItemInfoButtonClick;

        // With at least one item, the first button becomes the EventSystem selection; an empty
        // list leaves the selection alone.
        if (itemList.itemButtonList.Count > 0)
        {
            EventSystem.current.SetSelectedGameObject(itemList.itemButtonList[0].gameObject);
        }
    }

    public void SetSubMenuActive(bool isActive)
    {
        this.isActive = isActive;

        gameObject.SetActive(isActive);

        itemList.SetListActive(isActive);
    }

    public void RemoveListeners()
    {
        itemList.OnItemClick -= OnItemClick;
        itemInfo.OnItemClick -= OnItemInfoButtonClick;
    }

    public void UpdateList()
    {
        // An empty owned list shows the no-items panel in place of the list. The info panel is
        // cleared in both cases.
        bool anyItemToSell = robot.augmentManager.ownedAugmentList.Count > 0;

        noItems.SetActive(!anyItemToSell);
        itemList.gameObject.SetActive(anyItemToSell);

        itemInfo.SetNoItem();

        itemList.UpdateList();
    }

    private void OnItemInfoButtonClick(ShopItemData itemData)
    {
        AugmentModel equippableAugmentModel = robot.augmentManager.RetrieveOwnedAugmentById(itemData.id);

        // The augment is unequipped first, then removed from the owned list, before OnSellItem is
        // raised.
        if (robot.augmentManager.HasEquippedAugment(equippableAugmentModel))
        {
            robot.augmentManager.Unequip(equippableAugmentModel);
        }

        robot.augmentManager.ownedAugmentList.Remove(equippableAugmentModel);

        if (OnSellItem != null)
        {
            OnSellItem(equippableAugmentModel.shopId, itemData);
        }
    }

    void OnItemClick(MapShopUIView_ItemButton itemButton)
    {
        itemInfo.UpdateSellItem(robot, itemButton.itemData, shopData);
    }

    public void SetInteractable(bool isInteractable)
    {
        itemList.SetListActive(isInteractable);
        itemInfo.SetNoItem();
    }
}
