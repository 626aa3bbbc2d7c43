/*
 * Shows health as a number and as a fill bar at the ratio of current to maximum; for example, 3 of
 * 4 gives a fill of 0.75.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class RMGameUI_Health : MonoBehaviour
{
	public TextMeshProUGUI healthLabel;
	public Image healthImage;
	
	//--------------------------------------------------------------
	
	public void UpdateHealthValue(int healthValue, int maxHealthValue)
	{
		// This is float division, so a maxHealthValue of 0 yields Infinity or NaN instead of
		// throwing.
		float fillAmount = (float)healthValue / (float)maxHealthValue;
		
		healthImage.fillAmount = fillAmount;
		healthLabel.text = healthValue.ToString();
	}
}
