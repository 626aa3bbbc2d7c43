/*
 * Builds and drives the shop's buy grid. Init writes the three section titles with their price
 * percentages, subscribes to every item button and creates the gamepad handler, so it must run
 * before the other methods. UpdateItemAvailability re-creates each cell from the shop data and
 * passes the ordered list to the gamepad handler as a two-column grid. A click selects its cell
 * and is forwarded through OnItemClick. SetListActive and SetInteractable each set a flag, and the
 * gamepad handler runs only while both are true.
 */
using UnityEngine;
using CustomUI;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;

public class MapShopUIView_BuyItemList : MonoBehaviour
{
    /// <summary>
    /// Row height that the gamepad handler uses for scrolling.
    /// </summary>
    const float ItemHeight = 100f;

    public event Action<MapShopUIView_ItemButton> OnItemClick;

    public MapShopUIView_ItemButton refillButton;
    public MapShopUIView_ItemButton reviveButton;
    public MapShopUIView_ItemButton[] augmentButtonList;
    public MapShopUIView_ItemButton healthUpgradeButton;
    public MapShopUIView_ItemButton augmentUpgradeButton;

    public Text healthTitle;
    public Text robotAugmentsTitle;
    public Text upgradesTitle;

    public Transform itemContainer;
    public ScrollRect scrollRect;

    private RRobot robot;
    private MapShopUIView shopMenu;
    private MenuItemListGamePadHandler<MapShopUIView_ItemButton> gamePadListHandler;
    private List<MapShopUIView_ItemButton> itemButtonList;

    public MapShopUIView_ItemButton currentItemButton { get; private set; }

    private bool isActive;
    private bool isInteractable;

    public void Init(MapShopUIView shopMenu, RRobot robot)
    {
        this.robot = robot;
        this.shopMenu = shopMenu;

        // Health uses the ratio of the shop's health price to the base point cost, e.g. 12 against
        // 10 gives 1.2. Augments and upgrades pass their stored price percentage directly. Each
        // value goes through MathX.PercentageChange and is rounded for the title suffix.
        int healthPercentage = MathX.RoundToInt(MathX.PercentageChange(((float)shopMenu.shopData.healthPrice / (float)RBGameProperties.HealthPointCost)));
        int augmentPercentage = MathX.RoundToInt(MathX.PercentageChange(shopMenu.shopData.buyPricePercentage));
        int upgradePercentage = MathX.RoundToInt(MathX.PercentageChange(shopMenu.shopData.upgradePricePercentage));

        healthTitle.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_shop_health").ToUpper() + " (" + MathX.FormattedValue(healthPercentage) + "%)";
        robotAugmentsTitle.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_shop_robotAugments").ToUpper() + " (" + MathX.FormattedValue(augmentPercentage) + "%)";
        upgradesTitle.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_shop_upgrades").ToUpper() + " (" + MathX.FormattedValue(upgradePercentage) + "%)";

        // All cells share one handler, which receives the clicked button.
        refillButton.onButtonClick += onButtonClick;
        reviveButton.onButtonClick += onButtonClick;

        for(int i = 0; i < augmentButtonList.Length; i++)
        {
            augmentButtonList[i].onButtonClick += onButtonClick;
        }

        healthUpgradeButton.onButtonClick += onButtonClick;
        augmentUpgradeButton.onButtonClick += onButtonClick;

        CreateGamePadListHandler();

        scrollRect.scrollSensitivity = MapShopUIView.ScrollSensibility;
    }

    public void SetListActive(bool isActive)
    {
        this.isActive = isActive;
        // Activating also makes the list interactable; deactivating turns both flags off.
        isInteractable = isActive;

        if(isActive)
        {
            // Shows the list and starts the scroll intro after a quarter-second delay.
            ShowAnimation(0.25f);
        }

        UpdateIsListActive();
    }

    public void SetInteractable(bool isInteractable)
    {
        this.isInteractable = isInteractable;

        refillButton.button.SetButtonActive(isInteractable);
        reviveButton.button.SetButtonActive(isInteractable);

        for(int i = 0; i < augmentButtonList.Length; i++)
        {
            augmentButtonList[i].button.SetButtonActive(isInteractable);
        }

        healthUpgradeButton.button.SetButtonActive(isInteractable);
        augmentUpgradeButton.button.SetButtonActive(isInteractable);

        UpdateIsListActive();
    }

    private void UpdateIsListActive()
    {
        // The handler runs only when the list is both active and interactable, and enabling it
        // selects the first available cell.
        bool isListActive = isActive && isInteractable;
        gamePadListHandler.SetHandlerActive(isListActive);

        if(isListActive)
        {
            gamePadListHandler.SelectFirstAvailable();
        }
    }

    private void CreateGamePadListHandler()
    {
        // This order is the grid order: refill, revive, each augment, health upgrade, then slot
        // upgrade, two cells per row.
        itemButtonList = new List<MapShopUIView_ItemButton>();
        itemButtonList.Add(refillButton);
        itemButtonList.Add(reviveButton);
        itemButtonList.AddRange(augmentButtonList);
        itemButtonList.Add(healthUpgradeButton);
        itemButtonList.Add(augmentUpgradeButton);

        gamePadListHandler = new MenuItemListGamePadHandler<MapShopUIView_ItemButton>(itemContainer, scrollRect, ItemHeight);
    }

    private void Update()
    {
        gamePadListHandler.Update(Time.deltaTime);
    }

    public void ShowAnimation(float introTime)
    {
        this.gameObject.SetActive(true);

        StartCoroutine(IntroAnimation(introTime));
    }

    /// <summary>
    /// Starts at the bottom (0) and waits introTime. It then raises the normalised position at 7.5
    /// per second, reaching 1.5 after about 0.2 seconds, waiting one frame's deltaTime between
    /// steps.
    /// </summary>
    private IEnumerator IntroAnimation(float introTime)
    {
        scrollRect.verticalNormalizedPosition = 0;
        yield return new WaitForSeconds(introTime);

        float time = 0;
        while (time < 1.5f)
        {
            scrollRect.verticalNormalizedPosition = time;
            time += Time.deltaTime * 7.5f;
            yield return new WaitForSeconds(Time.deltaTime);
        }
    }

    public void UpdateItemAvailability(bool updateGamepadIndex)
    {
        ShopItemData refillData = ShopItemDatabase.CreateItemRefill();
        ShopItemData reviveData = ShopItemDatabase.CreateItemRevive();

        string healthSoldText = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_shop_healthSoldOut");
        string augmentSoldText = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_shop_augmentSoldOut");
        string upgradeSoldText = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_shop_upgradeSoldOut");

        // In a tournament-end shop, refill and revive show as sold out whatever their
        // availability.
        bool refillSoldOut = (!shopMenu.IsItemAvailable(refillData) || shopMenu.shopData.isTournamentEnd);
        bool reviveSoldOut = (!shopMenu.IsItemAvailable(reviveData) || shopMenu.shopData.isTournamentEnd);

        refillButton.Init(robot, refillData, refillSoldOut, healthSoldText, refillData.calculatePrice(robot, shopMenu.shopData));
        reviveButton.Init(robot, reviveData, reviveSoldOut, healthSoldText, reviveData.calculatePrice(robot, shopMenu.shopData));

        for (int i = 0; i < augmentButtonList.Length; i++)
        {
            // Cells beyond the shop's augment ids show only the sold-out overlay and get no item
            // data.
            if(i < shopMenu.shopData.augmentIdList.Count)
            {
                string augmentId = shopMenu.shopData.augmentIdList[i];
                ShopItemData shopItem = ShopItemDatabase.CreateShopItemDataFromAugmentId(augmentId);

                augmentButtonList[i].Init(robot, shopItem, !shopMenu.IsItemAvailable(shopItem), augmentSoldText, shopItem.calculatePrice(robot, shopMenu.shopData));
            }
            else
            {
                augmentButtonList[i].InitNotAvailable(augmentSoldText);
            }
        }

        // The upgrade items are created with the current tournament's caps.
        int maxHealthUpgrade = PersistentMonoSingleton<Main>.Instance.currentTournament.tournamentData.maxHealthUpgrade;
        int maxAugmentUpgrade = PersistentMonoSingleton<Main>.Instance.currentTournament.tournamentData.maxAugSlotsUpgrade;

        ShopItemData upgradeHealthData = ShopItemDatabase.CreateItemMaxHealthUpgrade(maxHealthUpgrade);
        healthUpgradeButton.Init(robot, upgradeHealthData, !upgradeHealthData.isAvailable(robot), upgradeSoldText, upgradeHealthData.calculatePrice(robot, shopMenu.shopData));

        ShopItemData augmentHealthData = ShopItemDatabase.CreateItemMaxAugmentUpgrade(maxAugmentUpgrade);
        augmentUpgradeButton.Init(robot, augmentHealthData, !augmentHealthData.isAvailable(robot), upgradeSoldText, augmentHealthData.calculatePrice(robot, shopMenu.shopData));

        int numColumns = 2;
        // Integer division plus one: 2 health cells, 4 augments and 2 upgrades make 8 cells and
        // give 5 rows, and 9 cells also give 5.
        int numRows = itemButtonList.Count / numColumns + 1;

        // The caller's flag keeps the gamepad position (false) or lets the handler adjust it
        // (true).
        gamePadListHandler.UpdateGrid(itemButtonList, numColumns, numRows, updateGamepadIndex);
    }

    /// <summary>
    /// Destroys the icon of each augment cell.
    /// </summary>
    public void RemoveAugmentButtonList()
    {
        for (int i = 0; i < augmentButtonList.Length; i++)
        {
            augmentButtonList[i].Remove();
        }
    }

    /// <summary>
    /// Only one cell is highlighted at a time; itemButton must not be null.
    /// </summary>
    public void SetSelectedItem(MapShopUIView_ItemButton itemButton)
    {
        if (currentItemButton != null)
        {
            currentItemButton.SetSelected(false);
        }

        currentItemButton = itemButton;
        currentItemButton.SetSelected(true);
    }

    /// <summary>
    /// The cell is selected before listeners are notified, so they see the updated
    /// currentItemButton.
    /// </summary>
    private void onButtonClick(MapShopUIView_ItemButton itemButton)
    {
        SetSelectedItem(itemButton);

        if (OnItemClick != null)
        {
            OnItemClick(itemButton);
        }
    }
}
