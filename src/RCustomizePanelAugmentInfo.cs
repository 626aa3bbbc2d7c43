/*
 * Shows the augment info panel, filled in and placed at a position, or hides it.
 */
using UnityEngine;

public class RCustomizePanelAugmentInfo : MonoBehaviour 
{
	public RCustomizePanelAugmentInfoPanel panel;

    public void Show(AugmentData augmentData, Vector3 position)
	{
		panel.Show(augmentData, position);
        panel.gameObject.SetActive(true);
	}
	
	public void Hide()
	{
		panel.gameObject.SetActive(false);
	}
}
