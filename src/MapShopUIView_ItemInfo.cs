/*
 * Shows the detail panel that buying and selling share. UpdateItem and UpdateSellItem fill the
 * name, description, price and icon for one ShopItemData, then show either the action button or a
 * notice; SetNoItem switches to the empty view. SetIcon keeps the last item shown. The button
 * click, wired in Awake, uses that item to play the purchase sound and raise OnItemClick.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using CustomUI;
using TMPro;

public class MapShopUIView_ItemInfo : MonoBehaviour
{
    public event Action<ShopItemData> OnItemClick;

    public GameObject item;
    public GameObject noItem;
    public GameObject heartIcon;
    public GameObject equippedIcon;
    public Transform iconHandler;
    public Text nameLabel;
    public TextMeshProUGUI priceLabel;
    public TextMeshProUGUI descLabel;
    public Text insufficientFundsLabel;
    public TextMeshProUGUI buyButtonLabel;
    public GameObject noMoney;
    public UIButton buyButton;

    GameObject itemIcon;
    ShopItemData itemData;

    void Awake()
    {
        buyButton.OnClick += onBuyButtonClick;
    }

    public void SetNoItem()
    {
        item.SetActive(false);
        noItem.SetActive(true);
    }

    public void UpdateItem(RRobot robot, ShopItemData itemData, ShopData shopData)
    {
        item.SetActive(true);
        noItem.SetActive(false);

        // The price is computed once and used for both the label and the affordability check
        // below.
        int price = itemData.calculatePrice(robot, shopData);
        nameLabel.text = itemData.name.ToUpper();
        descLabel.text = MonoSingleton<LocalizedTextDatabase>.Instance.ToUpper(itemData.retrieveDesc(robot));
        priceLabel.text = setPrice(price.ToString());
        insufficientFundsLabel.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_shop_insufficientFunds").ToUpper();

        SetIcon(itemData);

        // These two toggles are always opposite. With Money 90 and price 100, only the
        // insufficient-funds notice shows; at exactly 100 the button shows.
        noMoney.SetActive(robot.Money < price);
        buyButton.gameObject.SetActive(robot.Money >= price);
        buyButtonLabel.text = GamePadTextIconHandler.RetrieveGamePadIconSpriteTagIfApplicable(InputController.ButtonName.Action1) + MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_shop_buy").ToUpper();
    }

    string setPrice(string price)
    {
        string icon = MonoSingleton<LocalizedTextDatabase>.Instance.RetrieveCustomSpriteTag("_money_");
        // The money sprite tag is put inside a colour tag, then the colour switches to white for
        // the number. Price "250" becomes the tinted icon followed by a white " 250".
        string resultText = "<color=#FFC50A>" + icon + "<color=#FFFFFF> " + price;

        return resultText;
    }

    public void UpdateSellItem(RRobot robot, ShopItemData itemData, ShopData shopData)
    {
        item.SetActive(true);
        noItem.SetActive(false);

        nameLabel.text = itemData.name.ToUpper();
        descLabel.text = MonoSingleton<LocalizedTextDatabase>.Instance.ToUpper(itemData.retrieveDesc(robot));
        // Heart augments show "-" as their price, and further down get the cannot-be-sold notice
        // instead of the button.
        var price = itemData.isHeartAugment ? "-" : itemData.CalculateSellPrice(robot, shopData).ToString();

        priceLabel.text = setPrice(price);
        insufficientFundsLabel.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_shop_cannotBeSold").ToUpper();

        SetIcon(itemData);

        noMoney.SetActive(itemData.isHeartAugment);
        buyButton.gameObject.SetActive(!itemData.isHeartAugment);
        heartIcon.SetActive(itemData.isHeartAugment);
        // The equipped marker stays hidden for heart augments, even when they are equipped.
        equippedIcon.SetActive(robot.augmentManager.HasEquippedAugmentById(itemData.id) && !itemData.isHeartAugment);
        buyButtonLabel.text = GamePadTextIconHandler.RetrieveGamePadIconSpriteTagIfApplicable(InputController.ButtonName.Action1) + MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_shop_sell").ToUpper();
    }

    void SetIcon(ShopItemData itemData)
    {
        this.itemData = itemData;
        // Only one icon lives under iconHandler at a time, because the previous instance is
        // destroyed before a new one is made.
        if (itemIcon != null)
        {
            Destroy(itemIcon);
        }
        itemIcon = itemData.RetrieveUIViewIcon();
        // Setting the parent this way keeps the world position, so the local position and scale
        // are reset to centre the icon at prefab size.
        itemIcon.transform.parent = iconHandler;
        itemIcon.transform.localPosition = Vector3.zero;
        itemIcon.transform.localScale = Vector3.one;
    }

    void onBuyButtonClick()
    {
        // The sound plays on every click, even when nothing is subscribed to OnItemClick.
        MonoSingleton<AudioManager>.Instance.PlaySFX(MonoSingleton<MapAudioDatabase>.Instance.Purchase, MonoSingleton<MapAudioDatabase>.Instance.PurchaseLevel);

        if (OnItemClick != null)
        {
            OnItemClick(itemData);
        }
    }
}
