/*
 * Button in the debug augment list. It shows one augment's name with its arena validity flag, and
 * a click raises OnAugmentButtonClick with that augment's data.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MapSceneDebugUI_AugmentButton : CustomUI.UIButton
{
    public event Action<AugmentData> OnAugmentButtonClick;

    private AugmentData augmentData;

    //--------------------------------------------------------------
	
    public void Init(AugmentData augmentData, bool isValid)
    {
	    this.augmentData = augmentData;
		
        // The bool prints as True or False, so a valid augment named Shield reads SHIELD (TRUE)
        // after ToUpper.
        string augmentLabel = augmentData.name + " (" + isValid + ")";
	    SetText(augmentLabel.ToUpper());
	    OnClick += HandleOnClick;
    }

    //--------------------------------------------------------------

    private void HandleOnClick()
    {
        if (OnAugmentButtonClick != null)
        {
            OnAugmentButtonClick(augmentData);
		}
	}
}
