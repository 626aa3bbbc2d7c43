/*
 * One augment slot in the robot select screen. UpdateAugment shows an icon with either the
 * equipped badge or the heart badge. Empty hides the icon and badges and shows the placeholder
 * holder. IsEmpty reports which of the two was applied last. It implements IUIMenuInteractable so
 * the hover cursor can report it.
 */
using UnityEngine;
using UnityEngine.UI;

public class RobotSelect_AugmentUIView : MonoBehaviour, IUIMenuInteractable
{
	public GameObject augmentHolder;
	public GameObject equippedBadge;
	public GameObject heartBadge;
	public Image augmentIcon;

	public string augmentId { get; private set; }

	public bool isEquipped { get; private set; }

	public bool isHeartAugment { get; private set; }

	public void UpdateAugment(string augmentId, bool isEquipped, bool isHeartAugment = false)
	{
		this.augmentId = augmentId;
		// A heart augment counts as equipped, but it shows the heart badge rather than the
		// equipped badge.
		this.isEquipped = isEquipped || isHeartAugment;
		this.isHeartAugment = isHeartAugment;
		augmentHolder.SetActive(false);
		equippedBadge.SetActive(isEquipped && !isHeartAugment);

		// heartBadge is optional; slots without one still set the other visuals.
		if (heartBadge != null)
		{
			heartBadge.SetActive(isHeartAugment);
		}

		augmentIcon.gameObject.SetActive(true);
		augmentIcon.sprite = MonoSingleton<RAssetDatabase>.Instance.augmentViewDatabase.RetrieveAugmentById(augmentId);
	}

	public void Empty()
	{
		augmentHolder.SetActive(true);
		equippedBadge.SetActive(false);

		if (heartBadge != null)
		{
			heartBadge.SetActive(false);
		}

		augmentIcon.gameObject.SetActive(false);
	}

	public bool IsEmpty
	{
		get
		{
			// True after Empty and false after UpdateAugment, since those are the only two places
			// that toggle the holder.
			return augmentHolder.activeSelf;
		}
	}
}
