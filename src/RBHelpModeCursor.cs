/*
 * Mouse-driven help mode that acts only on a left click. It raycasts from the camera under the
 * pointer. Clicking a robot slot hides the generic pop-up and raises OnShowRobotInfo. Clicking any
 * other pop-up interactable hides robot info and shows that object's pop-up with no delay.
 * Clicking nothing while the pointer is not over UI hides both and raises OnCancel. UpdateCursor
 * must be called every frame, or clicks are missed.
 */
using System;
using CardGame;
using UnityEngine;

public class RBHelpModeCursor
{
	#region Members

	private Camera camera;

	#endregion

	#region Events

	public event Action<RBRobotSlotView> OnShowRobotInfo;
	public event Action OnHideRobotInfo;
	public event Action OnCancel;

	#endregion

	#region Constructor/Destructor

	public RBHelpModeCursor(Camera camera)
	{
		this.camera = camera;
	}

	#endregion

	#region Public Methods

	public void UpdateCursor()
	{
		if (Input.GetMouseButtonDown(0) == true)
		{
			var interactable = RetrieveInteractable();
			if (interactable != null)
			{
				var robotSlotInteractable = interactable as RBRobotSlotView;
				if (robotSlotInteractable != null)
				{
					RBMessageBus.DispatchOnHideInfoPopUp();

					if (OnShowRobotInfo != null)
						OnShowRobotInfo.Invoke(robotSlotInteractable);
				}
				else
				{
					if (OnHideRobotInfo != null)
						OnHideRobotInfo.Invoke();

					RBMessageBus.DispatchOnShowInfoPopUp(interactable, 0f);
				}
			}
			else if (PersistentMonoSingleton<UIInputManager>.Instance.IsMouseOverUI() == false)
			{
				// This is reached only when nothing was hit and the pointer is not over UI, so
				// clicks on UI panels never cancel.
				RBMessageBus.DispatchOnHideInfoPopUp();
				if (OnHideRobotInfo != null)
					OnHideRobotInfo.Invoke();

				// Cancel the player's move
				if (OnCancel != null)
					OnCancel.Invoke();
			}
		}
	}

	/// <summary>
	/// Returns the first hit whose CollisionProxy has an owner implementing IInfoPopUpInteractable,
	/// or null if there is none. Physics.RaycastAll returns hits in no guaranteed order, so with
	/// overlapping colliders the result is not necessarily the nearest one.
	/// </summary>
	public IInfoPopUpInteractable RetrieveInteractable()
	{
		// Raycast and check for CollisionProxys
		var ray = camera.ScreenPointToRay(Input.mousePosition);
		var rayCastHits = Physics.RaycastAll(ray);

		for (int i = 0; i < rayCastHits.Length; i++)
		{
			var hit = rayCastHits[i];
			var collisionProxy = hit.transform.GetComponent<CardGame.CollisionProxy>();
			if (collisionProxy != null && collisionProxy.owner != null)
			{
				var popUpInteractable = collisionProxy.owner as IInfoPopUpInteractable;
				if (popUpInteractable != null)
				{
					return popUpInteractable;
				}
			}
		}

		return null;
	}

	#endregion
}
