/*
 * Shows an augment's picture on an icon, plus a covering panel whose background depends on whether
 * the augment is a battle or a map one. SetModel must run before SetHidden, because SetHidden
 * reads the stored model to pick that background.
 */
using UnityEngine;
using UnityEngine.UI;
using CustomUI;

public class AugmentIconUIView : MonoBehaviour
{
	public AugmentModel model{get;private set;}
	public Image iconImage;
	public Image hiddenImage;
    public GameObject hiddenGameObject;

	public void SetModel(AugmentModel augmentModel) 
	{
		model = augmentModel;
        
		// Instantiate clones the sprite returned by the view database, so the icon image is given
		// its own copy of it.
		Sprite sprite = Instantiate<Sprite>(MonoSingleton<RAssetDatabase>.Instance.augmentViewDatabase.RetrieveAugmentById(augmentModel.augmentData.id));
		iconImage.sprite = sprite;
	}

    public void SetHidden(bool isHidden)
    {
        // The background is chosen even when isHidden is false, so the panel already has the right
        // look when it is shown later.
        if (model.augmentData.IsBattle)
        {
            hiddenImage.sprite = MonoSingleton<RAssetDatabase>.Instance.augmentViewDatabase.battleBackground;
        }
        else
        {
            hiddenImage.sprite = MonoSingleton<RAssetDatabase>.Instance.augmentViewDatabase.mapBackground;
        }

        hiddenGameObject.SetActive(isHidden);
    }
}
