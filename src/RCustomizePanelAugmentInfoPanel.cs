/*
 * Fills the augment info popup with an augment's name, description, localized type label, type
 * outline icon and price, then moves it to the given world position.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class RCustomizePanelAugmentInfoPanel : MonoBehaviour 
{
	public Text augmentNameLabel;
    public TextMeshProUGUI    augmentDescLabel;
	public Text augmentTypeLabel;
    public Image 			    augmentTypeImage;

    public TextMeshProUGUI augmentPriceLabel;

    public void Show(AugmentData augmentData, Vector3 position)
	{
		string desc = MonoSingleton<LocalizedTextDatabase>.Instance.ToUpper(augmentData.desc);
        // The type label key is the rb_augment_type_ prefix followed by the type's lowercased enum
        // name.
        string type = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_augment_type_"+augmentData.type.ToString().ToLower());
		
        augmentNameLabel.text = augmentData.name.ToUpper();
		augmentDescLabel.text = desc;
        augmentTypeLabel.text = type.ToUpper();
        augmentTypeImage.sprite = GameObject.Instantiate(MonoSingleton<RAssetDatabase>.Instance.augmentViewDatabase.RetrieveAugmentOutlineByType(augmentData.type)) as Sprite;

        string m = MonoSingleton<LocalizedTextDatabase>.Instance.RetrieveCustomSpriteTag("_money_");
        // The price follows the money sprite tag and a space.
        augmentPriceLabel.text = m + " " + augmentData.Price.ToString();

		transform.position = position;
	}
}
