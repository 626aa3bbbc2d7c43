/*
 * Walks the player through equipping an augment in the map shop, one hint at a time, using the
 * scene's tutorial pop-up view. The constructor locks the shop's back, buy and sell buttons and
 * the buy menu. It then starts Init on a proxy MonoBehaviour, because a plain class cannot run a
 * coroutine itself. Init points at the customize button and subscribes to shop events. Each
 * handler then hides the current hint and shows the next one: the customize button, then the first
 * unequipped augment, then the first empty slot of the matching type. Equipping leads to a
 * two-page end message, and closing it restores the shop controls and saves a flag.
 */
using UnityEngine;
using System.Collections;

public class EquipTutorial {
    private RMScene mapScene;
    private RRobot robot;
    private MapShopUIView shopMenu;

    private AugmentModel selectedAugment;

    public EquipTutorial(RMScene mapScene, RRobot robot, MapShopUIView shopMenu) {
        this.mapScene = mapScene;
        this.robot = robot;
        this.shopMenu = shopMenu;

        // Only the customize path stays usable during the tutorial; OnMessageEnd turns the back
        // button and the buy menu back on.
        shopMenu.backButton.SetButtonActive(false);
        shopMenu.buyButton.SetButtonActive(false);
        shopMenu.sellButton.SetButtonActive(false);
        shopMenu.buyMenu.SetInteractable(false);
        // The help pop-up is held off until OnMessageEnd clears this flag.
        shopMenu.customiseMenu.temporarilyDisableHelpPopup = true;

        MonoSingleton<MonoBehaviourProxy>.Instance.StartCoroutine(Init());
    }

    private IEnumerator Init() {
        // No handler is attached until this half-second wait ends, so clicks during that window
        // reach no tutorial code.
        yield return new WaitForSeconds(0.5f);

        ShowCustomButtonMessage();

        shopMenu.customizeButton.OnClick += OnCustomizeButtonClick;
        shopMenu.buyButton.OnClick += OnBuyButtonClick;
        shopMenu.backButton.OnClick += OnCloseShopUIView;
        shopMenu.customiseMenu.OnAugmentEquipped += HandleOnAugmentEquipped;
        shopMenu.customiseMenu.OnAugmentSelected += HandleOnAugmentSelected;
    }

    void OnBuyButtonClick() {
        mapScene.view.tutorialPopUpView.HideContextMessage();
    }

    private void RemoveListeners() {
        shopMenu.customizeButton.OnClick -= OnCustomizeButtonClick;
        shopMenu.buyButton.OnClick -= OnBuyButtonClick;
        shopMenu.backButton.OnClick -= OnCloseShopUIView;
        shopMenu.customiseMenu.OnAugmentEquipped -= HandleOnAugmentEquipped;
        shopMenu.customiseMenu.OnAugmentSelected -= HandleOnAugmentSelected;
    }

    /// <summary>
    /// Leaving the shop drops the tutorial: the hint is hidden and every handler is detached, but
    /// the saved flag stays unset.
    /// </summary>
    private void OnCloseShopUIView() {
        mapScene.view.tutorialPopUpView.HideContextMessage();
        RemoveListeners();
    }

    private void ShowCustomButtonMessage() {
        Vector3 customButtonPosition = shopMenu.customizeButton.transform.position;
        // The hint sits 15 units below the button with its arrow pointing up, and the vignette is
        // centred on the button itself.
        Vector3 position = customButtonPosition.AddY(-15f);
        Vector3 vignettePosition = customButtonPosition;

        string message = LocalizedTextDatabase.Instance.RetrieveTextForGamePad("rb_equip_tutorial_custom_button");

        mapScene.view.tutorialPopUpView.ShowContextMessage(position, message, false, vignettePosition, PopUpArrowPosition.Up, 1f);
    }

    private void OnCustomizeButtonClick() {
        mapScene.view.tutorialPopUpView.HideContextMessage();
        ShowPickUpMessage();
    }

    private void ShowPickUpMessage() {
        // Points at the first augment in the unequipped panel; if the panel is empty no hint
        // appears and the flow waits for a selection event.
        if (shopMenu.customiseMenu.unequippedPanel.augmentList.Count > 0) {
            PickAndDropAugment augmentToPick = shopMenu.customiseMenu.unequippedPanel.augmentList[0];
            Vector3 augmentPosition = augmentToPick.transform.position;
            Vector3 position = augmentPosition.AddY(-15f);
            Vector3 vignettePosition = augmentPosition;

            string message = LocalizedTextDatabase.Instance.RetrieveTextForGamePad("rb_equip_tutorial_pickup_augment");

            mapScene.view.tutorialPopUpView.ShowContextMessage(position, message, false, vignettePosition, PopUpArrowPosition.UpLeft, 1f);
        }
    }

    private void HandleOnAugmentSelected(PickAndDropAugment augment) {
        // Reacts only in pointer mode and only to augments taken from an unequipped slot; in
        // gamepad mode the drop hint comes from HandleOnAugmentEquipped instead.
        if (augment.slot.IsUnequipped && !PersistentMonoSingleton<UIInputManager>.Instance.IsGamepadInputMode) {
            selectedAugment = augment.model;
            mapScene.view.tutorialPopUpView.HideContextMessage();
            ShowDroppedOrEquippedMessage(augment.model);
        }
    }

    private void ShowDroppedOrEquippedMessage(AugmentModel augment) {
        string message = LocalizedTextDatabase.Instance.RetrieveTextForGamePad("rb_equip_tutorial_drop_augment");

        AugmentUISlot slot;
        PopUpArrowPosition arrowPosition;

        // Battle augments point at the first empty battle slot with an up-left arrow; every other
        // type points at the first empty map slot with an up-right arrow.
        if (augment.augmentData.type == AugmentData.Type.Battle) {
            arrowPosition = PopUpArrowPosition.UpLeft;
            slot = shopMenu.customiseMenu.equippedPanel.RetrieveFirstEmptyBattleSlot();
        } else {
            arrowPosition = PopUpArrowPosition.UpRight;
            slot = shopMenu.customiseMenu.equippedPanel.RetrieveFirstEmptyMapSlot();
        }

        Vector3 position = slot.transform.position.AddY(-15f);
        Vector3 vignettePosition = slot.transform.position;

        // In gamepad mode this is the last hint: it shows a Next button, and once the context box
        // raises OnOutroEnd the end message follows. In pointer mode no button is shown and
        // equipping drives the next step.
        bool isLastMessage = PersistentMonoSingleton<UIInputManager>.Instance.IsGamepadInputMode;
        mapScene.view.tutorialPopUpView.ShowContextMessage(position, message, isLastMessage, vignettePosition, arrowPosition, 1f);

        if (isLastMessage) {
            mapScene.view.tutorialPopUpView.contextMessageBox.OnOutroEnd += HandleOnShowEquippedMessageEnd;
        }
    }

    private void HandleOnShowEquippedMessageEnd() {
        // Detaches itself first so a later outro of the shared context box does not start the end
        // message again.
        mapScene.view.tutorialPopUpView.contextMessageBox.OnOutroEnd -= HandleOnShowEquippedMessageEnd;
        ShowTutorialEndMessage();
    }

    private void HandleOnAugmentEquipped(AugmentModel augment) {
        // Locks the customise menu until OnMessageEnd unlocks it.
        shopMenu.customiseMenu.SetInteractable(false);

        if (PersistentMonoSingleton<UIInputManager>.Instance.IsGamepadInputMode) {
            ShowDroppedOrEquippedMessage(augment);
        } else {
            mapScene.view.tutorialPopUpView.HideContextMessage();
            ShowTutorialEndMessage();
        }
    }

    private void ShowTutorialEndMessage() {
        RemoveListeners();

        string message = LocalizedTextDatabase.Instance.Get("rb_equip_tutorial_end_1");
        string message2 = LocalizedTextDatabase.Instance.Get("rb_equip_tutorial_end_2");

        mapScene.view.tutorialPopUpView.ShowMessage(new System.Collections.Generic.List<string>() { message, message2 });
        // Subscribed after ShowMessage because the main box clears onMessageEnd when it shows a
        // new message.
        mapScene.view.tutorialPopUpView.mainMessageBox.onMessageEnd += OnMessageEnd;
    }

    private void OnMessageEnd() {
        shopMenu.SetInteractable(true);
        shopMenu.backButton.SetButtonActive(true);
        shopMenu.buyMenu.SetInteractable(true);
        shopMenu.customiseMenu.SetInteractable(true);
        shopMenu.customiseMenu.temporarilyDisableHelpPopup = false;

        mapScene.view.tutorialPopUpView.mainMessageBox.onMessageEnd -= OnMessageEnd;

        GameSaveManager.StoreBoolValue(GameSaveDataId.hasShownEquipTutorial, true);
    }
}
