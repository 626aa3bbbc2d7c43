/*
 * Slide-in pop-up announcing a treasure reward, either cash or an unlocked boost. Show plays the
 * intro, stores a close callback, fills the message and icon for the treasure type, labels the OK
 * button and subscribes to its click. Clicking OK unsubscribes, plays the outro and then calls the
 * stored callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using CustomUI;

public class RBTreasurePopUpUIView : SlideUIMenu
{
    // Properties ------------------------
    public Text messageLabel;
    public TMPro.TextMeshProUGUI subMessageLabel;

    public GameObject cashIcon;
    public GameObject boostIcon;
    public Image boostSprite;

    public UIButton okButton;

    /// <summary>
    /// Set on each Show and called after the outro finishes; it may be null.
    /// </summary>
    private Action onCloseAction;

    // Public Methods --------------------
    public void Init()
    {
        gameObject.SetActive(false);
    }

    public void Show(TreasureData treasureData, int cashMultiplier, Action onCloseAction)
    {
        Intro();
        this.onCloseAction = onCloseAction;

        if (treasureData.type == TreasureData.Type.Cash) {
            cashIcon.SetActive(true);
            boostIcon.SetActive(false);

            // Cash rewards use a random flavour line as the headline.
            string treasureTextData = TreasureTextDatabase.RetrieveRandomTreasureTextData();
            messageLabel.text = treasureTextData.ToUpper();

            string moneyTag = MonoSingleton<LocalizedTextDatabase>.Instance.RetrieveCustomSpriteTag("_money_");
            string scoreString = moneyTag + " " + treasureData.cashValue;

            // A multiplier above 1 is appended. For example, cash 500 with multiplier 2 reads
            // "<money icon> 500 X 2".
            if (cashMultiplier > 1) {
                scoreString += " X " + cashMultiplier;
            }

            subMessageLabel.text = scoreString; 
        }
        else {
            cashIcon.SetActive(false);
            boostIcon.SetActive(true);

            boostSprite.sprite = MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase.RetrieveSpecialBoostLargeIconById(treasureData.boostId);

            string headerText = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_unlocked_boost");
            // The literal two-character sequence backslash-n in the localized string is turned
            // into a real line break.
            headerText = headerText.Replace("\\n", "\n");

            // Boost names are looked up by the key pattern rb_<boostId>_card_popup_title.
            string boostText = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_" + treasureData.boostId + "_card_popup_title").ToUpper();

            messageLabel.text = headerText.ToUpper();
            subMessageLabel.text = "<color=yellow>" + boostText + "</color>"; 
        }

        okButton.GetComponentInChildren<UiTextButton>().SetText(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_done").ToUpper());
        // The click handler is attached on every Show and detached on the first click. Showing the
        // pop-up twice without a click in between leaves it attached twice.
        okButton.OnClick += onOkButtonClick;
    }

    private void onOkButtonClick()
    {
        // Detaching first means a later Show does not stack another handler.
        okButton.OnClick -= onOkButtonClick;

        Outro(delegate
            {
                if (onCloseAction != null) {
                    onCloseAction();
                }
            });
    }
}
