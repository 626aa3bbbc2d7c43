/*
 * Activatable augment button for the HUD. It shows its own copy of the augment's icon, and on
 * click it sets itself inactive before raising OnAugmentButtonClick with its augment.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class RMGameUI_AugmentButton : CustomUI.UIButton
{
	public AugmentModel augment { get; private set; }
	
	public event Action<AugmentModel> OnAugmentButtonClick;
	
	public Image icon;
	
	public void Init(AugmentModel augment)
	{
		this.augment = augment;
		
		// Instantiate clones the sprite from the database, so each button holds its own instance.
		icon.sprite = Instantiate(MonoSingleton<RAssetDatabase>.Instance.augmentViewDatabase.RetrieveAugmentIcon(augment.augmentData.id));
		
		OnClick += HandleOnClick;
	}
	
	private void OnDestroy()
	{
		OnClick -= HandleOnClick;
	}
	
	private void HandleOnClick()
	{
		SetButtonActive(false);
		
		if (OnAugmentButtonClick != null)
		{
			OnAugmentButtonClick(augment);
		}
	}
}
