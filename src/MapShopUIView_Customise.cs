/*
 * Drives the augment customisation sub-menu. It holds the robot, builds an info popup and two
 * cursors (pointer and gamepad), and turns their equip, unequip and swap events into augment
 * manager calls. Init must run first: it wires the panels and cursors, replaces the robot preview
 * and subscribes the handlers, and RemoveListeners undoes those subscriptions. Each handler hides
 * the popup, may change the robot's augments and send analytics, and ends in UpdateData, which
 * refreshes both panels, the equipped-count label and the gamepad cursor's list. Which cursor is
 * live depends on isActive, isInteractable and the current input mode.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MapShopUIView_Customise : MonoBehaviour
{
    public event Action<AugmentModel> OnAugmentEquipped;
    public event Action<PickAndDropAugment> OnAugmentSelected;

    public GameObject robotView;
    /// <summary>
    /// Created in Init from a prefab with no parent, so OnDestroy destroys it on its own.
    /// </summary>
    public RCustomizePanelAugmentInfo customizePanelAugmentInfo { get; private set; }

    private RRobot robot;

    public Text augmentsLabel;
    public Text numAugmentsLabel;
    public Text battleTitle;
    public Text mapTitle;

    public ShopCursor shopCursor;
    public RMGamePadShopCursor gamePadShopCursor;
    public MapShopUIView_Equipped equippedPanel;
    public MapShopUIView_Unequipped unequippedPanel;

    /// <summary>
    /// isActive follows SetSubMenuActive, while SetInteractable can turn isInteractable off while
    /// the menu stays shown. Both must be true for either cursor to be enabled.
    /// </summary>
    private bool isActive;
    private bool isInteractable;

    /// <summary>
    /// When set, OnShowPopUp skips the info popup even if the saved help option is on.
    /// </summary>
    public bool temporarilyDisableHelpPopup;

    private void OnDestroy()
    {
        if (customizePanelAugmentInfo != null && customizePanelAugmentInfo.gameObject != null)
        {
            Destroy(customizePanelAugmentInfo.gameObject);
        }
    }

    /// <summary>
    /// The pointer cursor updates every frame, and any direction press on either stick hides the
    /// info popup.
    /// </summary>
    void Update()
    {
        shopCursor.UpdateCursor();

        if (PersistentMonoSingleton<UIInputManager>.Instance.inputController.IsDirectionPressed() ||
            PersistentMonoSingleton<UIInputManager>.Instance.inputController.IsRightStickDirectionPressed())
        {
            OnHidePopUp();
        }
    }

    public void Init(RRobot robot)
    {
        this.robot = robot;

        customizePanelAugmentInfo = Instantiate(MonoSingleton<RAssetDatabase>.Instance.panelDatabase.customizePanelAugmentInfoPrefab);

        augmentsLabel.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_augments").ToUpper();
        battleTitle.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_augment_battle").ToUpper();
        mapTitle.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_augment_map").ToUpper();

        equippedPanel.Init(robot);
        unequippedPanel.Init(robot);

        // A new ShopCursor replaces whatever the field held before it is initialised with this
        // view.
        shopCursor = new ShopCursor();
        shopCursor.Init(robot, this);

        gamePadShopCursor.Init(this);

        // This runs after gamePadShopCursor.Init because UpdateData refreshes that cursor's
        // augment list.
        UpdateData();

        customizePanelAugmentInfo.Hide();

        // Replaces the placeholder robotView with an instance of the character's vs prefab.
        InstantiateRobot(robot.Character.vsPrefab);

        AddListeners();
    }

    public void SetSubMenuActive(bool isActive)
    {
        this.isActive = isActive;
        this.isInteractable = isActive;
        // Both flags are set together here, so showing the menu also makes it interactable again.
        gameObject.SetActive(isActive);

        UpdateIsInteractable();
    }
     
    private void AddListeners()
    {
        shopCursor.OnShowPopUp += OnShowPopUp;
        shopCursor.OnHidePopUp += OnHidePopUp;
        shopCursor.OnEquip += HandleOnEquip;
        shopCursor.OnUnequip += HandleOnUnequip;
        shopCursor.OnSwap += HandleOnSwap;

        gamePadShopCursor.OnEquip += HandleOnEquip;
        gamePadShopCursor.OnUnequip += HandleOnUnequip;
        gamePadShopCursor.OnShowPopUp += OnShowPopUp;
        gamePadShopCursor.OnHidePopUp += OnHidePopUp;
    }

    public void RemoveListeners()
    {
        // The gamepad cursor is moved back under this view before both panels drop their lists.
        gamePadShopCursor.transform.SetParent(transform);

        equippedPanel.RemoveList();
        unequippedPanel.RemoveList();

        shopCursor.OnShowPopUp -= OnShowPopUp;
        shopCursor.OnHidePopUp -= OnHidePopUp;
        shopCursor.OnEquip -= HandleOnEquip;
        shopCursor.OnUnequip -= HandleOnUnequip;
        shopCursor.OnSwap -= HandleOnSwap;

        gamePadShopCursor.OnEquip -= HandleOnEquip;
        gamePadShopCursor.OnUnequip -= HandleOnUnequip;
        gamePadShopCursor.OnShowPopUp -= OnShowPopUp;
        gamePadShopCursor.OnHidePopUp -= OnHidePopUp;
    }

    private void HandleOnEquip(AugmentModel augmentModel)
    {
        OnHidePopUp();

        // This is the heart augment count for this robot. The error texts subtract it, so the
        // limits they show leave those augments out.
        int numMaxAugments = AugmentDatabase.RetrieveHeartAugmentCount(robot.Character.robotId);

        // Equipping an augment that is already equipped does nothing but refresh the view.
        if (!robot.augmentManager.HasEquippedAugment(augmentModel))
        {
            // Checks run in order, and the first that fails shows its error. They are: an absolute
            // cap of 8 equipped, then the robot's current maximum, then the equipped panel's
            // per-type cap for battle or map augments. Example: with 6 equipped,
            // maxEquippedAugments 6 and a heart count of 2, the second check refuses the equip and
            // the message shows 4.
            if (robot.augmentManager.NumEquippedAugments >= 8)
            {
                string errorMessage = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_error_equip_more_than_absolute_max_augments");
                errorMessage = errorMessage.Replace("#maxNumAugments", (8 - numMaxAugments).ToString());

                RMapMessageBus.dispatchOnShowErrorPopUp(errorMessage);
            }
            else if (robot.augmentManager.NumEquippedAugments >= robot.maxEquippedAugments)
            {
                string errorMessage = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_error_equip_more_than_current_max_augments");
                errorMessage = errorMessage.Replace("#maxNumAugments", (robot.maxEquippedAugments - numMaxAugments).ToString());

                RMapMessageBus.dispatchOnShowErrorPopUp(errorMessage);
            }
            else if (augmentModel.augmentData.type == AugmentData.Type.Battle &&
                     robot.augmentManager.NumEquippedBattleAugments >= equippedPanel.MaxEquippabeAugmentsOfEachType)
            {
                string errorMessage = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_error_equip_more_than_max_battle_augments");
                errorMessage = errorMessage.Replace("#maxNumAugments", equippedPanel.MaxEquippabeAugmentsOfEachType.ToString());

                RMapMessageBus.dispatchOnShowErrorPopUp(errorMessage);
            }
            else if (augmentModel.augmentData.type == AugmentData.Type.Map &&
                     robot.augmentManager.NumEquippedMapAugments >= equippedPanel.MaxEquippabeAugmentsOfEachType)
            {
                string errorMessage = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_error_equip_more_than_max_map_augments");
                errorMessage = errorMessage.Replace("#maxNumAugments", equippedPanel.MaxEquippabeAugmentsOfEachType.ToString());

                RMapMessageBus.dispatchOnShowErrorPopUp(errorMessage);
            }
            else
            {
                MonoSingleton<AudioManager>.Instance.PlaySFX(MonoSingleton<GeneralAudioDatabase>.Instance.PickUp,
                                        MonoSingleton<GeneralAudioDatabase>.Instance.PickUpLevel);

                // Only this branch changes the augments, sends EquipAugment and raises
                // OnAugmentEquipped.
                robot.augmentManager.Equip(augmentModel);

                AnalyticsEventManager.SendEvent(EventId.EquipAugment, EventParameterId.AugmentID, augmentModel.augmentData.id);

                if (OnAugmentEquipped != null)
                {
                    OnAugmentEquipped(augmentModel);
                }
            }
        }

        // This runs after a successful equip and after every refusal, so the panels match the
        // manager's state.
        UpdateData();
    }

    /// <summary>
    /// Unlike HandleOnEquip, this checks no limits; it passes the pair to the augment manager and
    /// then to both panels. The equipped panel takes (equipped, unequipped) and the unequipped
    /// panel takes the reverse order. OnAugmentEquipped fires for the augment that becomes
    /// equipped, and analytics logs one equip and one unequip.
    /// </summary>
    private void HandleOnSwap(AugmentModel unequippedAugment, AugmentModel equippedAugment)
    {
        OnHidePopUp();

        robot.augmentManager.Swap(unequippedAugment, equippedAugment);

        if (OnAugmentEquipped != null)
        {
            OnAugmentEquipped(unequippedAugment);
        }

        equippedPanel.Swap(equippedAugment, unequippedAugment);
        unequippedPanel.Swap(unequippedAugment, equippedAugment);

        AnalyticsEventManager.SendEvent(EventId.EquipAugment, EventParameterId.AugmentID, unequippedAugment.augmentData.id);
        AnalyticsEventManager.SendEvent(EventId.UnequipAugment, EventParameterId.AugmentID, equippedAugment.augmentData.id);

        UpdateData();
    }

    private void HandleOnUnequip(AugmentModel augmentModel)
    {
        OnHidePopUp();

        // Unequipping an augment that isn't equipped only refreshes the view.
        if (robot.augmentManager.HasEquippedAugment(augmentModel))
        {
            MonoSingleton<AudioManager>.Instance.PlaySFX(MonoSingleton<GeneralAudioDatabase>.Instance.PickUp,
                                        MonoSingleton<GeneralAudioDatabase>.Instance.PickUpLevel);

            robot.augmentManager.Unequip(augmentModel);

            AnalyticsEventManager.SendEvent(EventId.UnequipAugment, EventParameterId.AugmentID, augmentModel.augmentData.id);
        }

        UpdateData();
    }

    /// <summary>
    /// The new instance takes the old preview's parent and sits at its local origin with unit
    /// scale. Unity's Destroy removes the old object at the end of the frame.
    /// </summary>
    private void InstantiateRobot(GameObject uiRobotPrefab)
    {
        var robotViewParent = robotView.transform.parent;
        Destroy(robotView);
        robotView = Instantiate(uiRobotPrefab);
        robotView.transform.SetParent(robotViewParent);
        robotView.transform.localPosition = Vector3.zero;
        robotView.transform.localScale = Vector3.one;
    }

    private void OnShowPopUp(PickAndDropAugment augment)
    {
        // The popup appears only when the saved help option is on, temporarilyDisableHelpPopup is
        // false and an augment is given. It is placed at the augment's world position.
        bool isPopUpHelpEnabled = GameSaveManager.RetrieveBoolValue(GameSaveDataId.isPopUpHelpEnabled);

        if (isPopUpHelpEnabled && !temporarilyDisableHelpPopup && augment != null)
        {
            customizePanelAugmentInfo.Show(augment.model.augmentData, augment.transform.position);
        }
    }

    public void OnHidePopUp()
    {
        customizePanelAugmentInfo.Hide();
    }

    /// <summary>
    /// gamePadShopCursor is reparented under this view before the panels rebuild, and its augment
    /// list is refreshed last, after both panel lists.
    /// </summary>
    public void UpdateData()
    {
        gamePadShopCursor.transform.SetParent(transform);

        equippedPanel.UpdateList();
        unequippedPanel.UpdateList();

        UpdateNumAugmentsEquipped();
        gamePadShopCursor.UpdateAugmentList();
    }

    private void UpdateNumAugmentsEquipped()
    {
        string numAugmentsEquippedText = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_num_augments_equipped");
        int numMaxAugments = AugmentDatabase.RetrieveHeartAugmentCount(robot.Character.robotId);
        // Both numbers leave out the heart augment count. Example: with 5 equipped, a heart count
        // of 2 and maxEquippedAugments 6, #numEquipped becomes 3 and #maxEquipped becomes 4.
        numAugmentsEquippedText = numAugmentsEquippedText.Replace("#numEquipped", (robot.augmentManager.equippedAugmentList.Count - numMaxAugments).ToString());
        numAugmentsEquippedText = numAugmentsEquippedText.Replace("#maxEquipped", (robot.maxEquippedAugments - numMaxAugments).ToString());
        numAugmentsLabel.text = numAugmentsEquippedText.ToUpper();
    }

    /// <summary>
    /// An augment in an equipped slot highlights the unequipped panel as its target. An unequipped
    /// one highlights the equipped panel's map or battle section for its type, or neither when the
    /// robot is already at maxEquippedAugments, and then raises OnAugmentSelected.
    /// </summary>
    public void ShowHighLight(PickAndDropAugment augment)
    {
        if (augment.slot.IsEquipped)
        {
            unequippedPanel.ShowHighLight(true);
            equippedPanel.ShowMapHighLight(false);
            equippedPanel.ShowBattleHighLight(false);
        }
        else
        {
            unequippedPanel.ShowHighLight(false);

            if (robot.augmentManager.NumEquippedAugments >= robot.maxEquippedAugments)
            {
                equippedPanel.ShowMapHighLight(false);
                equippedPanel.ShowBattleHighLight(false);
            }
            else
            {
                equippedPanel.ShowMapHighLight(augment.model.augmentData.IsMap);
                equippedPanel.ShowBattleHighLight(augment.model.augmentData.IsBattle);
            }

            if (OnAugmentSelected != null)
            {
                OnAugmentSelected(augment);
            }
        }
    }

    public void HideHighLight()
    {
        unequippedPanel.ShowHighLight(false);
        equippedPanel.ShowMapHighLight(false);
        equippedPanel.ShowBattleHighLight(false);
    }

    public void SetInteractable(bool isInteractable)
    {
        this.isInteractable = isInteractable;

        UpdateIsInteractable();
    }

    /// <summary>
    /// Hides the popup, then enables at most one cursor: the pointer cursor outside gamepad mode,
    /// or the gamepad cursor in gamepad mode. Neither is enabled when the menu is inactive or not
    /// interactable.
    /// </summary>
    private void UpdateIsInteractable()
    {
        OnHidePopUp();

        shopCursor.SetCursorActive(isActive && isInteractable && !PersistentMonoSingleton<UIInputManager>.Instance.IsGamepadInputMode);
        gamePadShopCursor.SetActive(isActive && isInteractable && PersistentMonoSingleton<UIInputManager>.Instance.IsGamepadInputMode);
    }

    /// <summary>
    /// The argument is ignored, because UpdateIsInteractable reads the current mode from
    /// UIInputManager again.
    /// </summary>
    public void ChangeInputMethod(InputMode inputMethod)
    {
        UpdateIsInteractable();
    }
}
