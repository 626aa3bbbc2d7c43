/*
 * Draws one outcome token: a background coloured by the sign of the value, the value as text, the
 * icon for its type and an optional fade overlay.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapNarrativeUI_Token : MonoBehaviour 
{
	public Image backgroundImage;
	public Text valueLabel;
	public GameObject moneyImage;
	public GameObject healthImage;
	public GameObject energyImage;
	public GameObject disabledFade;
	
	private Color positiveColor = new Color(0.2392157f,0.627451f,0.6392157f);
	private Color negativeColor = new Color(0.8980392f,0.20784314f,0.18431373f);

	public void Init(NarrativeTokenType tokenType, int value, bool disabled)
	{
		// Zero is not positive, so a zero value gets the negative colour.
		backgroundImage.color = (value > 0) ? positiveColor : negativeColor;
		valueLabel.text = value.ToString ();
		// Money, Health and Energy each turn on their own icon; any other type leaves all three
		// icons hidden.
		moneyImage.SetActive(tokenType == NarrativeTokenType.Money);
		healthImage.SetActive(tokenType == NarrativeTokenType.Health);
		energyImage.SetActive(tokenType == NarrativeTokenType.Energy);
		disabledFade.SetActive(disabled);
	}
	
}
