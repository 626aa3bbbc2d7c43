/*
 * A draggable augment panel bound to one slot and one model; Init registers it with the slot,
 * shows or hides its new tag and sets its icon to a clone of the augment sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class PickAndDropAugment : MonoBehaviour
{
	public Image icon;
	public Transform cursorHolder;
	public GameObject newTag;
	
	public AugmentUISlot slot{ get; private set; }

	public AugmentModel model{ get; private set; }
	
	public void Init(AugmentUISlot slot, AugmentModel model, bool isNew)
	{
		this.slot = slot;
        this.model = model;

        newTag.SetActive(isNew);

        slot.Add(this);
		icon.sprite = GameObject.Instantiate(MonoSingleton<RAssetDatabase>.Instance.augmentViewDatabase.RetrieveAugmentById(model.augmentData.id)) as Sprite; 
	}

	public void SetModel(AugmentModel model)
	{
		this.model = model;
	}
}
