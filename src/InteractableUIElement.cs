/*
 * Turns a press held for 0.4 seconds into an info pop-up for the IInfoPopUpInteractable on the
 * same object, sending show and hide messages on both the map and the battle message bus.
 */
using System;
using System.Collections;
using UnityEngine;

public class InteractableUIElement : MonoBehaviour
{
	private float timeCounter;

	private bool isMouseDown;

	private bool hasShownPopUp;

	private Vector3 mousePosition;

	private IInfoPopUpInteractable popUpInteractable;

	public event Action OnPopUpShown;

	public event Action OnPopUpHidden;

	public void OnMouseDown()
	{
		// The countdown and the press position recorded here let Update check both the hold time
		// and any later pointer movement.
		timeCounter = 0.4f;
		mousePosition = Input.mousePosition;
		isMouseDown = true;
	}

	public void OnMouseUp()
	{
		isMouseDown = false;
		// A release before the hold time also sends hide messages and, 0.025 seconds later,
		// OnPopUpHidden, even though no pop-up was shown.
		hasShownPopUp = false;
		StartCoroutine(DispatchOnPopUpHidden());
		RMapMessageBus.DispatchOnHideInfoPopUp();
		RBMessageBus.DispatchOnHideInfoPopUp();
	}

	private void Awake()
	{
		popUpInteractable = GetComponent<IInfoPopUpInteractable>();
	}

	private void Update()
	{
		if (isMouseDown)
		{
			timeCounter -= Time.deltaTime;
			if (timeCounter <= 0f)
			{
				isMouseDown = false;
				hasShownPopUp = true;
				if (this.OnPopUpShown != null)
				{
					this.OnPopUpShown();
				}
				RMapMessageBus.DispatchOnShowInfoPopUp(popUpInteractable);
				RBMessageBus.DispatchOnShowInfoPopUp(popUpInteractable, 0f);
			}
		}
		if (!hasShownPopUp)
		{
			return;
		}
		float sqrMagnitude = (Input.mousePosition - mousePosition).sqrMagnitude;
		// While the pop-up is shown, moving more than about 0.71 pixels (the square root of 0.5)
		// from the press point hides it.
		if (sqrMagnitude > 0.5f)
		{
			OnMouseUp();
		}
	}

	private IEnumerator DispatchOnPopUpHidden()
	{
		yield return new WaitForSeconds(0.025f);
		if (this.OnPopUpHidden != null)
		{
			this.OnPopUpHidden();
		}
	}
}
