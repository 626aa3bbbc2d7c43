/*
 * Shows one cell of the buy grid. Init fills name, price and sold overlay from an item, binds the
 * button to HandleOnClick and replaces the icon; clicks are re-raised as onButtonClick with this
 * cell. As an IUISelectableItem it gives the gamepad handler its position, whether it can be
 * selected, and a way to click it.
 */
using UnityEngine;
using UnityEngine.UI;
using CustomUI;
using System;

public class MapShopUIView_ItemButton : MonoBehaviour, IUISelectableItem
{
    public event Action<MapShopUIView_ItemButton> onButtonClick;

    public UIButton button;
    public Text nameLabel;
    public Text priceLabel;
    public Text soldLabel;

    public GameObject content;
    public GameObject sold;
    
    public GameObject mouseSelected;
    public GameObject gamepadSelected;

    public Transform iconHandler;
    private GameObject itemIcon;

    public ShopItemData itemData { get; private set; }
    public bool soldOut { get; private set; }

    public void Init(RRobot robot, ShopItemData itemData, bool soldOut, string soldText, int price)
    {
        this.soldOut = soldOut;
        this.itemData = itemData;

        nameLabel.text = itemData.name.ToUpper();
        // Heart augments show a dash instead of a price.
        priceLabel.text = itemData.isHeartAugment ? "-" : price.ToString();

        button.clearButtonClick();
        button.OnClick += HandleOnClick;

        // The previous icon is destroyed before the new one is parented under iconHandler at zero
        // offset and unit scale.
        if (itemIcon != null)
        {
            Remove();
        }

        itemIcon = itemData.RetrieveUIViewIcon();
        itemIcon.transform.parent = this.iconHandler;
        itemIcon.transform.localPosition = Vector3.zero;
        itemIcon.transform.localScale = Vector3.one;

        soldLabel.text = soldText.ToUpper();
        sold.gameObject.SetActive(soldOut);

        SetSelected(false);
    }

    public void InitNotAvailable(string soldText)
    {
        soldLabel.text = soldText.ToUpper();
        sold.gameObject.SetActive(true);

        SetSelected(false);
    }

    public void Remove()
    {
        GameObject.Destroy(itemIcon);
    }

    private void HandleOnClick()
    {
        if (onButtonClick != null)
        {
            onButtonClick(this);
        }
    }

    public void SetSelected(bool isSelected)
    {
        // Only one highlight frame shows: the mouse frame for mouse input, the gamepad frame for
        // any other mode.
        bool currentInputModeIsMouse = PersistentMonoSingleton<UIInputManager>.Instance.currentInputMode == InputMode.Mouse;

        mouseSelected.SetActive(isSelected && currentInputModeIsMouse);
        gamepadSelected.SetActive(isSelected && !currentInputModeIsMouse);
    }

    public Vector3 Position
    {
        get { return transform.position; }
    }

    public bool CanBeSelected
    {
        // Sold-out cells can't be selected by the gamepad handler.
        get { return !soldOut; }
    }

    public void ClickItem()
    {
        button.onButtonClick();
    }
}
