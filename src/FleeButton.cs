/*
 * A pad button whose label shows the flee price after the localized money sprite tag.
 */
using System;
using TMPro;

public class FleeButton : UIPadButton {
	public TextMeshProUGUI priceLabel;

	public void SetPrice(Int32 price) {
		string moneyTag = LocalizedTextDatabase.Instance.RetrieveCustomSpriteTag("_money_");
		priceLabel.text = moneyTag + " " + price;
	}
}
