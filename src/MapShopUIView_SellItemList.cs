/*
 * Lists the robot's owned augments for sale in a two-column grid inside a ScrollRect. Init stores
 * the robot and shop and creates the gamepad handler, so it must run before SetListActive, Update
 * or UpdateList. Each UpdateList call destroys and rebuilds every button, sizes the content,
 * places each button and gives the grid to the gamepad handler. Clicking a button selects it and
 * passes it on through OnItemClick. SetListActive plays a scroll-in animation when shown, and
 * gamepad navigation is on only while the list is both active and interactable.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MapShopUIView_SellItemList : MonoBehaviour
{
    const float ItemHeight = 100f;

    public event Action<MapShopUIView_ItemButton> OnItemClick;

    public GameObject itemButtonPrefab;
    public ScrollRect scrollRect;
    public Text robotAugmentsTitle;
    public List<MapShopUIView_ItemButton> itemButtonList = new List<MapShopUIView_ItemButton>();

    RRobot robot;
    MapShopUIView_ItemButton currentItemButton;
    MenuItemListGamePadHandler<MapShopUIView_ItemButton> gamePadListHandler;
    bool isActive;
    bool isInteractable;
    ShopData shopData;

    public void Init(RRobot robot, ShopData shopData)
    {
        this.robot = robot;
        this.shopData = shopData;

        // The handler is given ItemHeight so its scrolling matches the row spacing used in the
        // layout below.
        gamePadListHandler = new MenuItemListGamePadHandler<MapShopUIView_ItemButton>(scrollRect.content, scrollRect, ItemHeight);

        int augmentpricePercentage = MathX.RoundToInt(MathX.PercentageChange(shopData.sellPricePercentage));
        robotAugmentsTitle.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_shop_robotAugments").ToUpper() + " (" + MathX.FormattedValue(augmentpricePercentage) + "%)";

        scrollRect.scrollSensitivity = 5.0f;
    }

    public void SetListActive(bool isActive)
    {
        this.isActive = isActive;
        // Showing the list also makes it interactable again; hiding it clears both flags, which
        // turns the gamepad handler off.
        isInteractable = isActive;
        if (isActive)
        {
            ShowAnimation(0.25f);
        }
        UpdateIsListActive();
    }

    void UpdateIsListActive()
    {
        bool isListActive = isActive && isInteractable;
        gamePadListHandler.SetHandlerActive(isListActive);
        if (isListActive)
        {
            gamePadListHandler.SelectFirstAvailable();
        }
    }

    void Update()
    {
        gamePadListHandler.Update(Time.deltaTime);
    }

    public void UpdateList()
    {
        RemoveList();

        int numOwnedAugments = robot.augmentManager.NumOwnedAugments;
        int numItemColumns = 2;
        // Rows are rounded up, so 5 augments in 2 columns give 3 rows.
        int numItemRows = Mathf.CeilToInt((float) numOwnedAugments / numItemColumns);
        // The content height keeps one extra row: 3 rows at ItemHeight 100 give 400.
        float positionRows = (numItemRows + 1) * ItemHeight;
        float positionColumns = -ItemHeight;
        var mask = scrollRect.GetComponent<Mask>();
        // A content height exactly equal to the mask height is cut by 15. For example, a 400 mask
        // with 3 rows gives 385.
        if (positionRows == mask.rectTransform.sizeDelta.y)
	    {
		    positionRows = mask.rectTransform.sizeDelta.y - 15.0f;
	    }
	    var content = scrollRect.content.GetComponent<RectTransform>();
        content.sizeDelta = content.sizeDelta.SetY(positionRows);

        int indexIncrementer = 0;
        for (int i = 0; i < numOwnedAugments; i++)
        {
            AugmentModel augment = robot.augmentManager.ownedAugmentList[i];

            MapShopUIView_ItemButton itemButton = Instantiate(itemButtonPrefab).GetComponent<MapShopUIView_ItemButton>();
            ShopItemData itemData = ShopItemDatabase.CreateShopItemDataFromAugmentId(augment.augmentData.id,augment.isHeartAugment);
            string soldOutText = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_shop_augmentSoldOut");
            // Each button gets the augment's sell price, not its buy price.
            itemButton.Init(robot, itemData, false, soldOutText, itemData.CalculateSellPrice(robot, shopData));

            itemButtonList.Add(itemButton);
            itemButton.onButtonClick += OnItemButtonClick;

            // set the transform
            itemButton.transform.SetParent(content);
            // The first row starts at y = -ItemHeight (-100), and each later row is 100 lower.
            itemButton.transform.localPosition = CalculateItemButtonLocalPosition(positionColumns, indexIncrementer);

            // animation incrementer
            indexIncrementer++;
        }

        // The handler gets the same button order and grid size that the layout used.
        gamePadListHandler.UpdateGrid(itemButtonList, numItemColumns, numItemRows, updateIndex: true);
    }

    Vector3 CalculateItemButtonLocalPosition(float initialPosY, int index)
    {
        // Even indices go in the left column at x = -115 and odd ones in the right at x = 115.
        // Index 3 is in row 1, so with a start of -100 it lands at (115, -200).
        bool isColumnEven = (index % 2 == 0);
        int rowNumber = Mathf.FloorToInt(index / 2);

        float positionColumns = 115.0f;
        float positionRows = initialPosY - (rowNumber * ItemHeight);


        if (isColumnEven)
        {
            positionColumns = -positionColumns;
        }

        return new Vector3(positionColumns, positionRows, 0.0f);
    }

    public void SetSelectedItem(MapShopUIView_ItemButton itemButton)
    {
        if (currentItemButton != null)
        {
            currentItemButton.SetSelected(false);
        }
        currentItemButton = itemButton;
        // Only one button is selected at a time, because the previous one is deselected first.
        currentItemButton.SetSelected(true);
    }

    void OnItemButtonClick(MapShopUIView_ItemButton itemButton)
    {
        SetSelectedItem(itemButton);

        if (OnItemClick != null)
        {
            OnItemClick(itemButton);
        }
    }

    public void RemoveList()
    {
        for (int i = 0; i < itemButtonList.Count; i++)
        {
            Destroy(itemButtonList[i].gameObject);
        }
        // The list is cleared after destroying the buttons so it holds no references to destroyed
        // objects.
        itemButtonList.Clear();
    }

    public void ShowAnimation(float introTime)
    {
        this.gameObject.SetActive(true);
        StartCoroutine(IntroAnimation(introTime));
    }

    IEnumerator IntroAnimation(float introTime)
    {
        // The list starts scrolled to the bottom (0). After introTime it scrolls up by 7.5 per
        // second of deltaTime until t reaches 1.5, which takes about 0.2 seconds. Values above 1
        // are set as they are.
        scrollRect.verticalNormalizedPosition = 0f;
        yield return new WaitForSeconds(introTime);
        var t = 0f;
        while (t < 1.5f)
        {
            scrollRect.verticalNormalizedPosition = t;
            t += Time.deltaTime*7.5f;
            yield return new WaitForSeconds(Time.deltaTime);
        }        
    }
}
