/*
 * Shows one augment as a token in the narrative results. The background tint marks a gain or a
 * loss, and an optional fade marks the token as disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapNarrativeUI_AugmentToken : MonoBehaviour {

	public Image backgroundImage; 
	public Image augmentImage;
	public GameObject disabledFade; 

	public Text augmentName;

	Color positiveColor = new Color(0.239215686f,0.627451f,0.639215686f);
	Color negativeColor = new Color (0.898039216f, 0.207843137f, 0.184313726f);
			
	public void Init(AugmentData augmentData, bool isGain, bool isDisabled) {
		backgroundImage.color = isGain ? positiveColor : negativeColor; 

		string augmentMessage = augmentData.name + ' ' + MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_augment");
		augmentName.text = augmentMessage.ToUpper();

		// The sprite is looked up by augment id in the view database.
		augmentImage.sprite = MonoSingleton<RAssetDatabase>.Instance.augmentViewDatabase.RetrieveAugmentById(augmentData.id);

		disabledFade.SetActive(isDisabled);
	}
		
}
