/*
 * Fills a direction-anchored info pop-up with one of three kinds of payload: a plain message, a
 * map hex, or an energy cost. The inherited Show positions the panel and then hands over the
 * payload, and UpdateData picks an updater by the payload's runtime type. Each updater sets the
 * upper-cased title and message and then switches the energy box, terrain-gain row and visibility
 * icons on or off. That way no element left on by a previous payload stays visible.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class RBBasicInfoPopUpView : RBInfoPopUpView
{
    // Properties ------------------------
    public Text titleLabel;
    public TextMeshProUGUI messageLabel;

    public GameObject energyCostBox;
    public Text energyLabel;

    public GameObject terrainGain;
    public TextMeshProUGUI terrainGainLabel;

    public GameObject iconVisible;
    public GameObject iconInvisible;

    // Overridden Methods ----------------
    protected override void UpdateData(System.Object data)
    {
        // The type is tested in order, and anything that is neither basic nor hex data is cast to
        // EnergyCostInfoPopUpData, so any other payload type throws InvalidCastException here.
        if (data is BasicInfoPopUpData) {
            UpdateBasicData((BasicInfoPopUpData)data);
        }
        else if (data is HexInfoPopUpData) {
            UpdateHexData((HexInfoPopUpData)data);
        }
        else {
            UpdateEnergyData((EnergyCostInfoPopUpData)data);
        }
    }

    // Updaters --------------------------
    private void UpdateBasicData(BasicInfoPopUpData basicData)
    {
        titleLabel.text = MonoSingleton<LocalizedTextDatabase>.Instance.ToUpper(basicData.infoTitle);
        messageLabel.text = MonoSingleton<LocalizedTextDatabase>.Instance.ToUpper(basicData.infoMessage);

        energyCostBox.SetActive(false);
        terrainGain.SetActive(false);

        iconInvisible.SetActive(false);
        iconVisible.SetActive(false);
    }

    private void UpdateHexData(HexInfoPopUpData hexData)
    {
        titleLabel.text = MonoSingleton<LocalizedTextDatabase>.Instance.ToUpper(hexData.infoTitle);
        messageLabel.text = MonoSingleton<LocalizedTextDatabase>.Instance.ToUpper(hexData.infoMessage);

        energyCostBox.SetActive(true);
        terrainGain.SetActive(true);

        // An energy cost of exactly "-" hides both visibility icons. Any other string shows one
        // icon: the invisible one when isVisible is false, the visible one when it is true.
        if (hexData.energyCost == "-") {
            iconInvisible.SetActive(false);
            iconVisible.SetActive(false);
        } 
        else {
            iconInvisible.SetActive(!hexData.isVisible);
            iconVisible.SetActive(hexData.isVisible);
        }

        string hexGainIconTag = MonoSingleton<LocalizedTextDatabase>.Instance.RetrieveCustomSpriteTag("_terrainGain_");

        energyLabel.text = hexData.energyCost + "";
        // The gain value is prefixed with the inline sprite tag so TextMeshPro draws the
        // terrain-gain icon before the number.
        terrainGainLabel.text = hexGainIconTag + hexData.terrainGain;
    }

    private void UpdateEnergyData(EnergyCostInfoPopUpData energyCostData)
    {
        titleLabel.text = MonoSingleton<LocalizedTextDatabase>.Instance.ToUpper(energyCostData.infoTitle);
        messageLabel.text = MonoSingleton<LocalizedTextDatabase>.Instance.ToUpper(energyCostData.infoMessage);

        energyCostBox.SetActive(true);
        // Energy payloads show only the cost box; the terrain-gain row and both visibility icons
        // are hidden.
        terrainGain.SetActive(false);

        iconInvisible.SetActive(false);
        iconVisible.SetActive(false);

        energyLabel.text = energyCostData.energyCost + "";
    }
}
