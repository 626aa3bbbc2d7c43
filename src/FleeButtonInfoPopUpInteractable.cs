/*
 * Builds the data for the flee info pop-up: a localized title, and a description whose #money
 * token becomes the fixed amount 1000. The cash label is set to the same 1000 when the component
 * wakes.
 */
using System;
using UnityEngine;

public class FleeButtonInfoPopUpInteractable : InfoPopUpInteractableEntity
{
    public string interactableId;
    public TMPro.TextMeshPro cashLabel;

    /// <summary>
    /// Anchor type handed to the pop-up system. It defaults to World and can be changed per
    /// instance.
    /// </summary>
    public InfoPopUpAnchorType anchorType = InfoPopUpAnchorType.World;

    override protected void DoAwake()
    {
        cashLabel.text = 1000.ToString();
    }

    public override object infoData
    {
        get
        {
            string title = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_flee_popup_title");
            string description = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_flee_popup_desc");
            description = description.Replace("#money", 1000.ToString());

            return new BasicInfoPopUpData(title, description);
        }
    }


    public override InfoPopUpAnchorType popUpAnchorType
    {
        get { return anchorType; }
    }
}
