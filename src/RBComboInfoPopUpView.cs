/*
 * Shows a combo pop-up for an action card, built from a ComboPopUpData bundle. Show writes the
 * localized title, the card name with optional "+extra" and "xmultiplier" suffixes, and the combo
 * cost. It passes the card and its total fuel to the embedded card view, then places the panel and
 * activates it. Hide only deactivates it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class RBComboInfoPopUpView : MonoBehaviour
{
    // Properties ------------------------
    public TMPro.TextMeshProUGUI titleLabel;
    public TMPro.TextMeshProUGUI messageLabel;
    public Text costLabel;

    public RBInfoUICardView cardView;

    // Public Methods --------------------
    public void Show(ComboPopUpData comboPopUpData, Vector3 screenPosition)
    {
        titleLabel.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_combo").ToUpper();
        // The card name is looked up by the key pattern rb_token_<cardId>_name.
        messageLabel.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_token_" + comboPopUpData.actionCard.cardId + "_name").ToUpper();
        costLabel.text = comboPopUpData.comboCost.ToString();

        // The suffixes are appended in order, so extra fuel 2 and multiplier 3 give "NAME +2 x3".
        // Extra fuel of 0 or less, or a multiplier of 1 or less, adds nothing.
        if (comboPopUpData.extraFuelValue > 0) {
            messageLabel.text = messageLabel.text + " +" + comboPopUpData.extraFuelValue;
        }

        if (comboPopUpData.actionCard.multiplierValue > 1)
            messageLabel.text = messageLabel.text + " x" + comboPopUpData.actionCard.multiplierValue;

        // The card view lights fuel cells for the sum of the combined and extra fuel, so 3
        // combined plus 2 extra lights five cells.
        cardView.UpdateData(comboPopUpData.actionCard, comboPopUpData.combinedFuelValue + comboPopUpData.extraFuelValue);
        transform.localPosition = screenPosition;
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}

/// <summary>
/// Plain data holder passed from the caller to RBComboInfoPopUpView.Show.
/// </summary>
public class ComboPopUpData
{
    public RBActionCard actionCard;
    public int comboCost;
    public int combinedFuelValue;
    public int extraFuelValue;
    public Vector3 worldPosition;

    // Constructor -----------------------
    public ComboPopUpData(RBActionCard actionCard, int comboCost, int combinedFuelValue, int extraFuelValue, Vector3 worldPosition)
    {
        this.actionCard = actionCard;
        this.comboCost = comboCost;
        this.combinedFuelValue = combinedFuelValue;
        this.extraFuelValue = extraFuelValue;
        this.worldPosition = worldPosition;
    }
}
