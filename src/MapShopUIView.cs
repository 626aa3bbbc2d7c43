/*
 * Runs the map shop screen. Show stores the robot, shop data and close callback, sets up the buy,
 * sell and customise submenus, opens the buy tab and subscribes to submenu, tab and input events.
 * Purchases and sales arrive as events from the submenus. They change the robot's money, health or
 * augment slots, add to the visit's net deltas, and then refresh every submenu and the header.
 * Bumper input in Update moves between the tab buttons. Leaving unsubscribes, shows the
 * accumulated deltas and runs the close callback after the outro. Init must run before Show, since
 * it builds the tab list that MoveTab indexes.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using CustomUI;
using System;
using System.Collections.Generic;

public class MapShopUIView : SlideUIMenu
{
    /// <summary>
    /// The buy list also uses this value as its scroll rect's scroll sensitivity.
    /// </summary>
    public const float ScrollSensibility = 5;

    public RMView mapView { get; private set; }
    public UIButton buyButton;
	public UIButton customizeButton;
    public UIButton sellButton;
    public GameObject shoulderButtons;
	public UIButton backButton;
    public Text shopTitle;
    public Image healthImage;
    public Text healthLabel;
    public Text maxHealthLabel;
    public TextMeshProUGUI moneyLabel;

    public MapShopUIView_Buy buyMenu;
    public MapShopUIView_Sell sellMenu;
    public MapShopUIView_Customise customiseMenu;

    public ShopData shopData { get; private set; }
    private RRobot robot;
    private Action onCloseAction;

    private List<AugmentData> augmentDataList;

    [Space]
    public Text shopTagLabel;
    public Text customTagLabel;
    public Text sellTagLabel;
    public GameObject newTag;
    public Text newLabel;

    public GameObject shopTag;
    public GameObject customTag;
    public GameObject sellTag;

    /// <summary>
    /// Index into tabButtonList of the tab the bumpers last moved to. Show resets it to 0 to match
    /// the buy tab it opens.
    /// </summary>
    private int currentTabIndex;

    /// <summary>
    /// Bumper order is buy, then sell, then customise.
    /// </summary>
    private List<UIButton> tabButtonList;

    /// <summary>
    /// Net money and health changes over one shop visit, reset in Show and shown as risers on
    /// leaving. Example: selling for 30 and then buying for 50 leaves deltaMoney at -20.
    /// </summary>
    private int deltaMoney;
    private int deltaHealth;

    public void Init(RMView mapView)
    {
        this.mapView = mapView;

        // Show replaces this title for tournament-end shops.
        shopTitle.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_shop").ToUpper();
        
        backButton.GetComponentInChildren<UiTextButton>().SetText(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_leave_shop").ToUpper());

        buyButton.SetText(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_shop_buy").ToUpper());
        customizeButton.SetText(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_shop_equip").ToUpper());
        sellButton.SetText(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_shop_sell").ToUpper());

        shopTagLabel.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_shop_buy").ToUpper();
        customTagLabel.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_shop_equip").ToUpper();
        sellTagLabel.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_shop_sell").ToUpper();

        currentTabIndex = 0;

        tabButtonList = new List<UIButton>();
        tabButtonList.Add(buyButton);
        tabButtonList.Add(sellButton);
        tabButtonList.Add(customizeButton);
    }

    private void Update()
    {
        // LB moves one tab left and RB one tab right; if both are pressed in the same frame, only
        // LB is handled.
        if(PersistentMonoSingleton<UIInputManager>.Instance.inputController.GetButtonDown(InputController.ButtonName.LB))
        {
            MoveTab(-1);
        }
        else if(PersistentMonoSingleton<UIInputManager>.Instance.inputController.GetButtonDown(InputController.ButtonName.RB))
        {
            MoveTab(+1);
        }
    }

    /// <summary>
    /// Clamps the stepped index to the list and clicks that tab if it is active; otherwise it keeps
    /// stepping the same way. Example: from 0 with +1, if sell at 1 is inactive it recurses to 2.
    /// If customise is also inactive, the clamp keeps 2, which equals the previous index, so
    /// recursion stops and nothing is clicked.
    /// </summary>
    private void MoveTab(int direction)
    {
        int previousIndex = currentTabIndex;
        currentTabIndex += direction;
        currentTabIndex = Mathf.Clamp(currentTabIndex, 0, tabButtonList.Count - 1);

        // At an edge the clamp keeps the same index, e.g. LB on index 0 clicks an active buy tab
        // again.
        if(tabButtonList[currentTabIndex].isActive)
        {
            tabButtonList[currentTabIndex].onButtonClick();
        }
        else if(currentTabIndex != previousIndex)
        {
            MoveTab(direction);
        }
    }

	public void Show(RRobot robot, ShopData shopData, Action onCloseAction)
    {
        Intro();
        this.robot = robot;
        this.shopData = shopData;
        this.onCloseAction = onCloseAction;

        // Deltas start at zero so that the leave risers reflect only this visit.
        deltaMoney = 0;
        deltaHealth = 0;

        // The submenus get this visit's robot and shop before the buy tab is opened and the header
        // is refreshed.
        buyMenu.Init(this, robot, shopData);
        sellMenu.Init(robot, shopData);
        customiseMenu.Init(robot);

        OnBuyButtonClick();
        UpdateData(robot);
        UpdateNewTag();

        currentTabIndex = 0;

        // AddListeners removes existing handlers first, so calling Show again still leaves one
        // subscription per event.
        AddListeners();

        if(shopData.isTournamentEnd)
        {
            shopTitle.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_tournament_end_shop").ToUpper();
        }
	}

    public void UpdateData(RRobot robot)
    {
        // Fill fraction for the health bar, e.g. Health 3 of maxHealth 4 gives 0.75; the casts
        // keep integer division from truncating it to 0.
        float healthPercentage = (float)robot.Health / (float)robot.maxHealth;
        healthImage.fillAmount = healthPercentage;
        healthLabel.text = robot.Health.ToString();
        maxHealthLabel.text = robot.maxHealth.ToString();
        string moneySpriteTag = MonoSingleton<LocalizedTextDatabase>.Instance.RetrieveCustomSpriteTag("_money_");
        // Rich text showing the money sprite tag in gold, followed by the amount in white.
        string money = "<color=#FFC50A>" + moneySpriteTag + "<color=#FFFFFF> " + robot.Money;
        moneyLabel.text = money;

        bool hasNewAugments = (robot.augmentManager.newAugmentList.Count > 0);
        bool hasEnoughSlots = (robot.augmentManager.NumEquippedAugments < robot.maxEquippedAugments);

        // The equip tutorial starts only when there are new augments, a free equip slot and no
        // tournament-end shop, and only while the save flag says it hasn't been shown. UpdateData
        // runs after every purchase and sale, so this check repeats each time.
        if (hasNewAugments && hasEnoughSlots && !shopData.isTournamentEnd && !GameSaveManager.RetrieveBoolValue(GameSaveDataId.hasShownEquipTutorial))
        {
            // The tutorial object is created but not kept here; its constructor gets the scene,
            // the robot and this view.
            EquipTutorial equipTutorial = new EquipTutorial(mapView.controller.scene, robot, this);
        }
    }

    private void UpdateNewTag()
    {
        // The badge shows the new-augment count and hides at zero; opening the customise tab
        // clears that list.
        int newCount = robot.augmentManager.newAugmentList.Count;
        newLabel.text = newCount.ToString();
        newTag.SetActive(newCount > 0);
    }

    private void AddListeners()
    {
        // Removing first means each handler ends up subscribed exactly once, since removing a
        // handler that isn't subscribed does nothing.
        RemoveListeners();

        buyMenu.OnBuyItem += OnBuyItem;
        sellMenu.OnSellItem += OnSellItem;

        backButton.OnClick += onBackButtonClick;

        buyButton.OnClick += OnBuyButtonClick;
        customizeButton.OnClick += onCustomizeButtonClick;
        sellButton.OnClick += OnSellButtonClick;

        // Applies the input mode already in effect, since the subscription below only covers
        // changes.
        HandleOnInputMethodChange(PersistentMonoSingleton<UIInputManager>.Instance.currentInputMode);
        PersistentMonoSingleton<UIInputManager>.Instance.OnInputMethodChange += HandleOnInputMethodChange;
    }

    private void RemoveListeners()
    {
        buyMenu.OnBuyItem -= OnBuyItem;
        sellMenu.OnSellItem -= OnSellItem;

        backButton.OnClick -= onBackButtonClick;

        buyButton.OnClick -= OnBuyButtonClick;
        customizeButton.OnClick -= onCustomizeButtonClick;
        sellButton.OnClick -= OnSellButtonClick;

        // The input manager instance is checked for null before unsubscribing from it.
        if (PersistentMonoSingleton<UIInputManager>.Instance != null)
        {
            PersistentMonoSingleton<UIInputManager>.Instance.OnInputMethodChange -= HandleOnInputMethodChange;
        }
    }

    /// <summary>
    /// Dispatches the purchase by item type, then refreshes the buy panel according to whether the
    /// same item can still be bought. After that it refreshes the sell list, customise panel,
    /// header and new badge. Any other type charges nothing but still runs the refreshes.
    /// </summary>
    private void OnBuyItem(ShopItemData itemData)
    {
        if (itemData.type == ShopItemData.Type.Health)
        {
            BuyHealthItem(itemData);
        }
        else if (itemData.type == ShopItemData.Type.Augment)
        {
            BuyAugment(itemData);
        }
        else if (itemData.type == ShopItemData.Type.HealthUpgrade)
        {
            BuyHealthUpgradeItem(itemData);
        }
        else if (itemData.type == ShopItemData.Type.AugmentUpgrade)
        {
            BuyAugmentUpgradeItem(itemData);
        }

        bool isAvailable = IsItemAvailable(itemData);

        // If the item is still buyable, its info stays shown and its button is reselected without
        // moving the gamepad index. Otherwise the info panel is cleared and the grid refresh may
        // move the gamepad index.
        if (IsItemAvailable(itemData))
        {
            buyMenu.itemInfo.UpdateItem(robot, itemData, shopData);
            buyMenu.UpdateItemAvailability(false);
            buyMenu.itemList.SetSelectedItem(buyMenu.itemList.currentItemButton);
        }
        else
        {
            buyMenu.itemInfo.SetNoItem();
            buyMenu.UpdateItemAvailability(true);
        }

        sellMenu.UpdateList();
        customiseMenu.UpdateData();
        UpdateData(robot);
        UpdateNewTag();
    }

    public bool IsItemAvailable(ShopItemData itemData)
    {
        if (itemData.type == ShopItemData.Type.Augment)
        {
            // An augment is buyable only if this shop hasn't sold it and the current tournament
            // allows augments. IsAugmentItemSoldOut already returns true when augments are
            // disabled.
            return !IsAugmentItemSoldOut(itemData.id) && PersistentMonoSingleton<Main>.Instance.currentTournament.tournamentData.hasAugments;
        }
        else
        {
            // Health, revive and upgrade items decide their own availability from the robot.
            return itemData.isAvailable(robot);
        }
    }

    public bool IsAugmentItemSoldOut(string augmentId)
    {
        // An augment counts as sold out once BuyAugment has added its id to the shop's list; every
        // id counts as sold out when the tournament has no augments.
        return shopData.soldOutAgumentList.Contains(augmentId) || !PersistentMonoSingleton<Main>.Instance.currentTournament.tournamentData.hasAugments;
    }

    private void OnSellItem(string shopId, ShopItemData itemData)
    {
        // The item computes its own sale price from robot and shop. Money rises, and deltaMoney
        // records the gain for the leave riser.
        int price = itemData.CalculateSellPrice(robot, shopData);
        robot.SetMoneyValue(robot.Money + price);
        deltaMoney += price;

        mapView.sceneUIView.InstantiateFloatNumber(this.transform, moneyLabel.transform.position, price);

        sellMenu.UpdateList();
        customiseMenu.UpdateData();
        UpdateData(robot);

        AnalyticsEventManager.SendEvent(EventId.SellAugment, EventParameterId.AugmentID, itemData.id);
        AnalyticsEventManager.SendEvent(EventId.GainGold, EventParameterId.Value, price, EventParameterId.Source, EventParameterValue.SourceSellAugment);
    }

    /// <summary>
    /// Refill raises health to maxHealth, e.g. Health 2 of 5 gives amount 3, and revive adds 1. Any
    /// other id leaves amount at 0 while the price is still charged.
    /// </summary>
    private void BuyHealthItem(ShopItemData itemData)
    {
        int amount = 0;

        int price = itemData.calculatePrice(robot, shopData);

        if (itemData.id == ShopItemId.ItemRefill)
        {
            // This achievement is checked before health changes, so it fires only when refilling
            // from exactly 1 health.
            if(robot.Health == 1)
            {
                PersistentMonoSingleton<PlatformManager>.Instance.UnlockAchievement(Achievements.WasntEvenClose);
            }
            amount = robot.maxHealth - robot.Health;
        }
        else if (itemData.id == ShopItemId.ItemRevive)
        {
            amount = 1;
        }

        // Money and health change through their setters, and both changes are mirrored into the
        // visit deltas.
        robot.SetMoneyValue(robot.Money - price);
        deltaMoney -= price;

        robot.SetHealthValue(robot.Health + amount);
        deltaHealth += amount;

        mapView.sceneUIView.InstantiateFloatNumber(this.transform, healthLabel.transform.position, amount);
        mapView.sceneUIView.InstantiateFloatNumber(this.transform, moneyLabel.transform.position, -price);

        AnalyticsEventManager.SendEvent(EventId.SpendGold, EventParameterId.Value, price, EventParameterId.Source, EventParameterValue.SourceBuyHealth);
    }

    /// <summary>
    /// Raises maxHealth and current health by one together, so the missing health is unchanged: 3
    /// of 5 becomes 4 of 6.
    /// </summary>
    private void BuyHealthUpgradeItem(ShopItemData itemData)
    {
        int amount = 1;

        int price = itemData.calculatePrice(robot, shopData);

        robot.SetMoneyValue(robot.Money - price);
        deltaMoney -= price;

        robot.maxHealth += amount;
        robot.Health += amount;

        // Unlocks once max health reaches the tournament's upgrade cap.
        if(robot.maxHealth >= PersistentMonoSingleton<Main>.Instance.currentTournament.tournamentData.maxHealthUpgrade)
        {
            PersistentMonoSingleton<PlatformManager>.Instance.UnlockAchievement(Achievements.HealthKick);
        }

        mapView.sceneUIView.InstantiateFloatNumber(this.transform, maxHealthLabel.transform.position, amount);
        mapView.sceneUIView.InstantiateFloatNumber(this.transform, moneyLabel.transform.position, -price);
        AnalyticsEventManager.SendEvent(EventId.SpendGold, EventParameterId.Value, price, EventParameterId.Source, EventParameterValue.SourceBuyHealthCapacity);
    }

    private void BuyAugmentUpgradeItem(ShopItemData itemData)
    {
        int price = itemData.calculatePrice(robot, shopData);
        robot.SetMoneyValue(robot.Money - price);
        deltaMoney -= price;

        // Counts slots bought since the customise tab was last opened; that tab shows the count as
        // a floating number and then resets it.
        robot.augmentManager.newAugmentSlots++;
        robot.UpdateMaxEquippedAugments(robot.maxEquippedAugments + 1);

        // Unlocks only on exact equality with the tournament cap, checked after the increment.
        if (robot.maxEquippedAugments == PersistentMonoSingleton<Main>.Instance.currentTournament.tournamentData.maxAugSlotsUpgrade)
        {
            PersistentMonoSingleton<PlatformManager>.Instance.UnlockAchievement(Achievements.FullCapacity);
        }

        mapView.sceneUIView.InstantiateFloatNumber(this.transform, moneyLabel.transform.position, -price);
        AnalyticsEventManager.SendEvent(EventId.SpendGold, EventParameterId.Value, price, EventParameterId.Source, EventParameterValue.SourceBuyAugmentSlot);
    }

    private void BuyAugment(ShopItemData itemData)
    {
        int numAugments = robot.augmentManager.NumOwnedAugments;

        // At 12 owned augments the purchase is blocked: no money is taken, and an error popup
        // shows the limit inside the localised text.
        if (numAugments < 12)
        {
            int price = itemData.calculatePrice(robot, shopData);
            robot.SetMoneyValue(robot.Money - price);
            deltaMoney -= price;

            AugmentData augmentData = AugmentDatabase.RetrieveAugmentDataById(itemData.id);
            AugmentModel augmentModel = new AugmentModel(augmentData);
            augmentModel.shopId = shopData.id;
            // Once the id is recorded as sold out, IsItemAvailable returns false for this augment,
            // so OnBuyItem then clears the info panel.
            shopData.soldOutAgumentList.Add(itemData.id);
            // The augment is tagged with this shop's id before it joins the owned list.
            robot.augmentManager.AddAugmentToOwned(augmentModel, true);

            mapView.sceneUIView.InstantiateFloatNumber(this.transform, moneyLabel.transform.position, -price);

            AnalyticsEventManager.SendEvent(EventId.PurchaseAugment, EventParameterId.AugmentID, itemData.id);
            AnalyticsEventManager.SendEvent(EventId.SpendGold, EventParameterId.Value, price, EventParameterId.Source, EventParameterValue.SourceBuyAugment);

            // Each purchase reports a count of 1.
            UpdatePurchasedAugmentAchievementList(1);

            // This runs after the id is marked sold out, so buying the shop's last augment unlocks
            // it.
            if(shopData.NumAvailableAugments == 0)
            {
                PersistentMonoSingleton<PlatformManager>.Instance.UnlockAchievement(Achievements.OutOfStock);
            }
        }
        else
        {
            string text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_error_buy_more_than_max_augments");
            text = text.Replace("#maxNumAugments", 12.ToString());
            RMapMessageBus.dispatchOnShowErrorPopUp(text);
        }
    }

    /// <summary>
    /// Sends the same count to every purchased-augment achievement and to the PurchasedAugments
    /// stat.
    /// </summary>
    private void UpdatePurchasedAugmentAchievementList(int numAugments)
    {
        foreach(AchievementData achievementData in Achievements.PurchasedAugmentAchievementList)
        {
            PersistentMonoSingleton<PlatformManager>.Instance.UpdateAchievementProgress(achievementData, numAugments);
        }

        PersistentMonoSingleton<PlatformManager>.Instance.UpdateStatValue("PurchasedAugments", numAugments, true);
    }

    /// <summary>
    /// Hides any customise popup and shows only the buy submenu and its tag; Show also calls this
    /// so the shop opens on the buy tab.
    /// </summary>
    private void OnBuyButtonClick()
    {
        customiseMenu.OnHidePopUp();
        buyMenu.SetSubMenuActive(true);
        sellMenu.SetSubMenuActive(false);
        customiseMenu.SetSubMenuActive(false);

        shopTag.SetActive(true);
        customTag.SetActive(false);
        sellTag.SetActive(false);
    }

    private void onCustomizeButtonClick()
    {
        buyMenu.SetSubMenuActive(false);
        sellMenu.SetSubMenuActive(false);
        customiseMenu.SetSubMenuActive(true);

        shopTag.SetActive(false);
        customTag.SetActive(true);
        sellTag.SetActive(false);

        // Bought slots appear as a floating number 35 units right of the augment count, but only
        // while the menu is active. The counter is then zeroed so it shows once.
        if(this.isActive && robot.augmentManager.newAugmentSlots > 0)
        {
            Vector3 position = Vector3X.AddX(customiseMenu.numAugmentsLabel.transform.position, 35);
            mapView.sceneUIView.InstantiateFloatNumber(this.transform, position, robot.augmentManager.newAugmentSlots);
            robot.augmentManager.newAugmentSlots = 0;
        }

        // Opening this tab marks every new augment as seen, which hides the badge through
        // UpdateNewTag.
        robot.augmentManager.newAugmentList.Clear();

        UpdateNewTag();
    }

    private void OnSellButtonClick()
    {
        customiseMenu.OnHidePopUp();
        buyMenu.SetSubMenuActive(false);
        sellMenu.SetSubMenuActive(true);
        customiseMenu.SetSubMenuActive(false);

        shopTag.SetActive(false);
        customTag.SetActive(false);
        sellTag.SetActive(true);
    }

    /// <summary>
    /// Listeners are removed before the outro, so tab, item and input-mode events no longer reach
    /// this view while it slides out.
    /// </summary>
    private void onBackButtonClick()
    {
        customiseMenu.OnHidePopUp();

        RemoveListeners();
        buyMenu.RemoveListeners();
        sellMenu.RemoveListeners();
        customiseMenu.RemoveListeners();

        // Net changes for the whole visit are shown once, e.g. refills of 2 and 3 give one +5
        // health riser; zero deltas show nothing.
        if (deltaMoney != 0)
        {
            mapView.sceneUIView.ShowMoneyRiser(deltaMoney);
        }

        if (deltaHealth != 0)
        {
            mapView.sceneUIView.ShowHealthRiser(deltaHealth);
        }

        // The close callback runs only after the outro ends, and only if Show received one.
        Outro(() =>
        {
            if (onCloseAction != null)
            {
                onCloseAction();
            }
        });
	}

    /// <summary>
    /// Enables or disables all three tab buttons together.
    /// </summary>
    public void SetInteractable(bool isInteractable)
    {
        buyButton.SetButtonActive(isInteractable);
        customizeButton.SetButtonActive(isInteractable);
        sellButton.SetButtonActive(isInteractable);
    }

    private void HandleOnInputMethodChange(InputMode inputMethod)
    {
        customiseMenu.ChangeInputMethod(inputMethod);

        // Shoulder-button hints appear only with gamepad input, and never in video capture mode.
        shoulderButtons.SetActive(inputMethod == InputMode.Gamepad && !GameConfig.isVideoCaptureMode);
    }
}
