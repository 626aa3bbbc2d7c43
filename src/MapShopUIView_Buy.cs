/*
 * Runs the map shop's buy sub-menu. Init stores the robot, shop menu and shop data, fills the item
 * list and subscribes to clicks from both the list and the info panel. Clicking a list button
 * shows that item in the info panel, or the empty view if the button is sold out. The info panel's
 * buy button is passed on as OnBuyItem. Init must run before any click can reach the handlers, and
 * RemoveListeners undoes both of its subscriptions.
 */
using UnityEngine;
using System;

public class MapShopUIView_Buy : MonoBehaviour
{
    public event Action<ShopItemData> OnBuyItem;

    public MapShopUIView_BuyItemList itemList;
    public MapShopUIView_ItemInfo itemInfo;

    RRobot robot;
    MapShopUIView shopMenu;
    bool isActive;

    ShopData shopData;

    public void Init(MapShopUIView shopMenu, RRobot robot, ShopData shopData)
    {
        this.robot = robot;
        this.shopMenu = shopMenu;
        this.shopData = shopData;

        itemInfo.SetNoItem();
        itemList.Init(shopMenu, robot);

        UpdateItemAvailability(true);
        itemList.OnItemClick += HandleOnItemClick;
        itemInfo.OnItemClick += HandleOnItemInfoButtonClick;
    }

    public void SetSubMenuActive(bool isActive)
    {
        this.isActive = isActive;
        gameObject.SetActive(isActive);
        itemList.SetListActive(isActive);
    }

    public void RemoveListeners()
    {
        itemList.OnItemClick -= HandleOnItemClick;
        itemInfo.OnItemClick -= HandleOnItemInfoButtonClick;
    }

    public void UpdateItemAvailability(bool updateIndex)
    {
        itemList.UpdateItemAvailability(updateIndex);
    }

    void HandleOnItemClick(MapShopUIView_ItemButton itemButton)
    {
        // A sold-out button clears the panel instead of offering the item.
        if (itemButton.soldOut)
        {
            itemInfo.SetNoItem();
        }
        else
        {
            itemInfo.UpdateItem(robot, itemButton.itemData, shopData);
        }
    }

    void HandleOnItemInfoButtonClick(ShopItemData itemData)
    {
        if (OnBuyItem != null)
        {
            OnBuyItem(itemData);
        }
    }

    public void SetInteractable(bool isInteractable)
    {
        itemList.SetInteractable(isInteractable);
        // Every change of interactability also clears the info panel, so no earlier item stays on
        // screen.
        itemInfo.SetNoItem();
    }
}
