/*
 * Draws a small card preview for a pop-up: the card's sprite, lit fuel cells for fuel cards, a
 * multiplier tag above 1, and a coloured value badge. Energy cards show their energy value in teal
 * and damage cards their damage in a blue-violet; other cards hide the badge.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class RBInfoUICardView : MonoBehaviour
{
    public Image cardImage;

    public GameObject multiplierTag;
    public TextMeshProUGUI multiplierLabel;

    public GameObject fuelSlot;
    public GameObject[] fuelCellList;

    public GameObject energy;
    public TextMeshProUGUI energyLabel;

    /// <summary>
    /// The RGB components are given on a 0–255 scale and divided by 255 for Unity's 0–1 Color
    /// range.
    /// </summary>
    private Color energyColor = new Color(15f / 255f, 125f / 255f, 130f / 255f);
    private Color damageColor = new Color(52f / 255f, 43f / 255f, 135f / 255f);

    public void UpdateData(RBActionCard actionCard, int combinedFuelValue)
    {
        cardImage.sprite = MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase.RetrieveCardSpriteById(actionCard.cardId);

        if (actionCard.IsFuelActionCard()) {
            fuelSlot.SetActive(true);
            for (int i = 0; i < fuelCellList.Length; i++) {
                // The first combinedFuelValue cells are lit. With 5 cells and a value of 3, cells
                // 0–2 show and 3–4 hide; a value of 0 or less lights none.
                fuelCellList[i].SetActive(i < combinedFuelValue);
            }
        }
        else {
            fuelSlot.SetActive(false);
        }

        if (actionCard.multiplierValue > 1) {
            multiplierTag.SetActive(true);
            multiplierLabel.text = actionCard.multiplierValue + "";
        }
        else {
            multiplierTag.SetActive(false);
        }

        // The energy check comes first, so a card matching both tests is shown as an energy card.
        if (actionCard.IsEnergyCard()) {
            RBEnergyCard energyCard = (RBEnergyCard)actionCard;
            SetValueLabel(energyCard.energyValue, energyColor);
        }
        else if (actionCard.IsDamageCard()) {
            RBDamageCard damageCard = (RBDamageCard)actionCard;
            SetValueLabel(damageCard.damageValue, damageColor);
        }
        else {
            energy.SetActive(false);
        }
    }

    private void SetValueLabel(int value, Color color)
    {
        energy.SetActive(true);
        energyLabel.color = color;
        energyLabel.text = value + "";
    }
}
