using System;
using System.Collections.Generic;
using UnityEngine;

namespace CardGame
{
	/// <summary>
	/// Turns mouse input into hit-list events. Init must run before any input arrives, since the
	/// handlers read hitTargetList and slotView.
	/// </summary>
	public class CardGameCursor : MonoBehaviour
	{
		//	Components
		public RBPlayerController owner;
		public CardGameCursorSlotView slotView;
		/// <summary>
		/// Rays longer than 20 world units find nothing, so interactables must sit within that
		/// distance of the camera.
		/// </summary>
		private const float rayLength = 20f;
		//	Properties
		///<summary>The layermask used for Physics.Raycast() in Loop().</summary>
		public LayerMask rayLayerMask = LayerMaskX.Everything;
		///<summary>The camera used for Physics.Raycast() in Loop().</summary>
		public Camera raycastCamera;
		public bool useCornerForHit;
		public RaycastResult[] hits;


		/// <summary>
		/// This list is replaced rather than changed in place, so lists already passed to event
		/// listeners keep their contents.
		/// </summary>
		public List<RaycastResult> hitTargetList { get; private set; }

		public event Action<List<RaycastResult>> OnHitEnter;
		public event Action<List<RaycastResult>> OnHitExit;
		public event Action<List<RaycastResult>> OnHitDown;
		public event Action<List<RaycastResult>> OnHitUp;
		public event Action<List<RaycastResult>> OnHitPressed;

		//  Setup
		///<summary>Run over regular Awake() lifecycle of Mono behavior.</summary>
		public virtual void Init ()
		{
			// May disable this component when no camera is found, but the rest of Init still runs
			// and subscribes to input.
			CheckCameraExists();

			slotView = GetComponentInChildren<CardGameCursorSlotView>();
			// The slot view needs this back-reference to place dragged objects at the cursor's
			// world position.
			slotView.cursor = this;

			hitTargetList = new List<RaycastResult>();
				
			// These subscriptions must be matched by Die, or the input singleton keeps calling
			// this cursor after it is gone.
			MonoSingleton<InputX>.Instance.OnMouseLeftDown		+= HandleOnMouseLeftDown;
			MonoSingleton<InputX>.Instance.OnMouseLeftUp		+= HandleOnMouseLeftUp;
			MonoSingleton<InputX>.Instance.OnMouseLeftPressed	+= HandleOnMouseLeftPressed;

		}

		public virtual void Die ()
		{
			MonoSingleton<InputX>.Instance.OnMouseLeftDown		-= HandleOnMouseLeftDown;
			MonoSingleton<InputX>.Instance.OnMouseLeftUp		-= HandleOnMouseLeftUp;
			MonoSingleton<InputX>.Instance.OnMouseLeftPressed	-= HandleOnMouseLeftPressed;
		}

		private void HandleOnMouseLeftDown ()
		{
			// Down refreshes the hits first so the press acts on what is under the pointer now.
			// Pressed does not, and reuses the last result.
			Loop();

			List<RaycastResult> _hits = RetrieveHitTargetListFromHitList();

			if(_hits.Count > 0)
			{
				if(OnHitDown != null) OnHitDown(_hits);
			}
		}

		private void HandleOnMouseLeftPressed ()
		{
			// There is no Loop here, so this uses whatever hits the most recent Loop or press
			// computed.
			List<RaycastResult> _hits = RetrieveHitTargetListFromHitList();

			if(_hits.Count > 0)
			{
				if(OnHitPressed != null) OnHitPressed(_hits);
			}
		}

		private void HandleOnMouseLeftUp ()
		{
			Loop();

			List<RaycastResult> _hits = RetrieveHitTargetListFromHitList();

			// Up fires even with an empty list, so listeners can release on empty space.
			if(OnHitUp != null) OnHitUp(_hits);
		}

		public virtual void Loop ()
		{
			// Clearing first means a miss leaves hits null, and the list built from it comes out
			// empty.
			hits = null;

			RaycastHit[] unsortedHits = RaycastAll(rayLength, rayLayerMask);

			if(!ListX.IsNullOrEmpty(unsortedHits))
			{
				hits = RaycastResultX.SortRaycastResultsByDistance(unsortedHits);
			}

			List<RaycastResult> newHitTargetList = RetrieveHitTargetListFromHitList();

			//  Check if the list of hit targets is different than the last list we got
			bool didNetHitTargetListChange = CheckIfDifferent(hitTargetList, newHitTargetList);

			// Unchanged sets of transforms send no events, so listeners get enter and exit only on
			// edges.
			if(!didNetHitTargetListChange)
				return;

			if(newHitTargetList.Count > 0)
			{
				DispatchOnHitExit(newHitTargetList);  //	Dispatch the hit exits FIRST because if two cards are anchored on top of each other, we want to make sure card B doesn't pop out before card A gets it OnHitExit

				hitTargetList = newHitTargetList;  //	First set the hitTargetList equal to the new list

				DispatchOnHitEnter();  // Then dispatch the hit enters on that new list we got
			}
			else
			{				
				// The corner rays are only a fallback for when the centre ray finds nothing, and
				// they come back empty unless useCornerForHit is set.
				RaycastHit[] cornerHits = RaycastCorners(rayLength, rayLayerMask);

				if(!ListX.IsNullOrEmpty(cornerHits))
				{
					hits = RaycastResultX.SortRaycastResultsByDistance(cornerHits);
				}

				newHitTargetList = RetrieveHitTargetListFromHitList();

				if(!CheckIfDifferent(hitTargetList, newHitTargetList))
					return;

				if(newHitTargetList.Count > 0)
				{
					DispatchOnHitExit(newHitTargetList);  //	Dispatch the hit exits FIRST because if two cards are anchored on top of each other, we want to make sure card B doesn't pop out before card A gets it OnHitExit

					hitTargetList = newHitTargetList;  //	First set the hitTargetList equal to the new list

					DispatchOnHitEnter();  // Then dispatch the hit enters on that new list we got
				}
				else
				{
					// Nothing is hit at all, so everything previously hit gets an exit and no
					// enter is sent.
					DispatchOnHitExit(newHitTargetList);
					hitTargetList = newHitTargetList;  //	First set the hitTargetList equal to the new list
				}
			}
		}

		///<summary>Takes two RaycastResult lists and sees if they are differnt. It is different if they have a different number of RaycastResults or one has a RaycastResult that the other doesn't have.</summary>
		private bool CheckIfDifferent (List<RaycastResult> oldList, List<RaycastResult> newList)
		{			
			// Compares the two lists as sets of transforms, so hit points and order do not matter.
			// Different counts always count as a change.
			bool didHitTargetListChange = true;  // Default the list to being different

			if(newList.Count == oldList.Count)	// If they have the same number of items, they might be the same
			{
				didHitTargetListChange = false;  // Make it seem like they are the same

				//  Check for new unique Transforms
				for (int i = 0; i < newList.Count; i++) 	// Go thought the newHitTransformList and see if any transform in it doesn't match one in the oldHitTransfromList
				{
					Transform unchangedHitTargetListTransform = newList[i].transform;	//	Get the target from THIS list

					bool foundTransformInOldList = false;							//	Default our result for finding a transform with a matching transform in the OTHER list to false

					for (int j = 0; j < oldList.Count; j++) 					//	For each transform in the OTHER list...
					{
							Transform oldHitTargetListTransform = oldList[j].transform;
							if(unchangedHitTargetListTransform == oldHitTargetListTransform)	//	If the transforms match...
							{
								foundTransformInOldList = true;							//	Mark it as found
							}
					}

					if(!foundTransformInOldList)			//	If we DIDN't find a unique transform this time...
					{
						didHitTargetListChange = true;	//	Set different to stay true
						break;  						//	Stop searching for uniques!
					}
				}

				//  Check for missing old-only Transforms
				for (int i = 0; i < oldList.Count; i++) 	// Go thought the oldList and see if any transform in it doesn't match a target in the newList
				{
					Transform oldHitTargetListTransform = oldList[i].transform;	//	Get the target from THIS list

					bool foundTransformInNewList = false;					//	Default our result for finding a transform with a matching transform in the OTHER list to false

					for (int j = 0; j < newList.Count; j++) 					//	For each transform in the OTHER list...
					{
							Transform newHitTargetListTransform = newList[j].transform;
							if(oldHitTargetListTransform == newHitTargetListTransform)	//	If the transforms match...
							{
								foundTransformInNewList = true;							//	Mark it as found
							}
					}

					if(!foundTransformInNewList)			//	If we DIDN't find a unique transform this time...
					{
						didHitTargetListChange = true;	//	Set different to stay true
						break;  						//	Stop searching for uniques!
					}
				}
			}

			return didHitTargetListChange;
		}

		///<summary>Converts the hit list into a hit target list by disgarding irrelevant hits.</summary>
		private List<RaycastResult> RetrieveHitTargetListFromHitList ()
		{
			List <RaycastResult> newHitTargetList = new List<RaycastResult>();
			
			// Drops the hit whose interactable is the object currently held in the slot, so a
			// dragged card never registers itself as a target. Non-interactable hits are still
			// kept.
			if(!ListX.IsNullOrEmpty(hits))
			{
				for (int i = 0; i < hits.Length; i++) 
				{
					ICursorInteractable hitTarget = GetHitTargetFromRaycastResult(hits[i]);

					Component hitComponent = (Component)hitTarget;					//	This is to get around a Unity bug with the '==' overload
					Component slottedComponent = (Component)slotView.SlottedObject;	//	This is to get around a Unity bug with the '==' overload

					bool shouldAddRaycastResultToHitTargetList = true;

					if(hitComponent != null
					&& slottedComponent != null
					&& slottedComponent.gameObject == hitComponent.gameObject)
					{
						shouldAddRaycastResultToHitTargetList = false;
					}

					if(shouldAddRaycastResultToHitTargetList)
					{
						newHitTargetList.Add(hits[i]);
					}
				}
			}

			return newHitTargetList;
		}

		public void DispatchOnHitEnter ()
		{
			// On non-handheld devices enter fires on hover. On handheld devices it fires only
			// while touching.
			bool isMouseButtonPressed =  Input.GetMouseButton(0) || !CustomUtil.IsDeviceHandheld();

			if(isMouseButtonPressed && hitTargetList.Count > 0)
			{
				if(OnHitEnter != null) OnHitEnter(hitTargetList);
			}
		}

		///<summary>This is called in Loop() to clear all of the hitTargetList of the last frame if we instead found a target this frame.</summary>
		public void DispatchOnHitExit (List<RaycastResult> currentHitTargetList)
		{
			// Only targets that were in the old list and are missing from the new one are sent.
			List<RaycastResult> hitTargetListToDispatch = new List<RaycastResult>();

			//	Convert our RaycastResults to a list of just Transforms because we only care about our hits not varying by point
			List<Transform> hitTargetListToWorkThrough = new List<Transform>();
			for (int j = 0; j < currentHitTargetList.Count; j++) 
			{
				hitTargetListToWorkThrough.Add(currentHitTargetList[j].transform);
			}

			foreach(RaycastResult lastHit in hitTargetList)
			{
				if(!hitTargetListToWorkThrough.Contains(lastHit.transform))
				{
					hitTargetListToDispatch.Add(lastHit);
				}
			}

			if(hitTargetListToDispatch.Count > 0)
			{
				if(OnHitExit != null) OnHitExit(hitTargetListToDispatch);
			}
		}

		// Camera
		private void CheckCameraExists ()
		{
			if(raycastCamera == null)
			{
				if(Camera.main == null)
				{
					DebugX.LogError(this, "No camera attached to CardGameCursor. Disabling component, which can be found at: " + transform.HierarchyPath());
					enabled = false;
				}
				else
				{
					raycastCamera = Camera.main;
				}
			}
		}

		///<summary>Is the world space position of the cursor.</summary>
		public virtual Vector3 GetWorldPosition ()
		{
			// Z is forced to 1 so the dragged object keeps one depth whatever the camera's depth
			// is.
			return raycastCamera.ScreenToWorldPoint(Input.mousePosition).SetZ(1f);
		}

		///<summary>Gets the ray used for Physics.Raycast().</summary>
		protected virtual bool GetRay (out Ray ray)
		{	
			ray = raycastCamera.ScreenPointToRay(Input.mousePosition);
			return true;
		}

		///<summary>Sets reference to raycast data and returns the collider hit by the ray, if any.</summary>
		protected virtual RaycastHit[] RaycastAll (float _rayLength, LayerMask _rayLayerMask)
		{
			Ray ray;

			//	If we don't have a ray, just retun nothing
			if(!GetRay(out ray))
			{
				return null;
			}

			List<RaycastHit> _hits = new List<RaycastHit>();

			RaycastHit[] rayHits = Physics.RaycastAll(ray, _rayLength, _rayLayerMask);
			_hits.AddRange(rayHits);

			return _hits.ToArray();
		}

		///<summary>Invovkes Physics.Raycast() on each of the four corners of the card.
		///Sets reference to raycast data and returns the collider hit by the ray, if any.</summary>
		protected virtual RaycastHit[] RaycastCorners (float _rayLength, LayerMask _rayLayerMask)
		{
			Ray ray;

			//	If we don't have a ray, just retun nothing
			if(!GetRay(out ray))
			{
				return null;
			}

			List<RaycastHit> _hits = new List<RaycastHit>();

			if(useCornerForHit)
			{
				// x and y each take -1 and 1, giving the four corners offset ±0.75 from the slot
				// view, for example (-0.75, 0.75).
				for (int x = -1; x < 2; x+=2)
				{
					for (int y = -1; y < 2; y+=2)
					{
						float xDistance = x * 0.75f;
						float yDistance = y * 0.75f;

						Vector3 cornerVector = slotView.transform.position.AddX(xDistance).AddY(yDistance);

						// Corner rays point along world forward and ignore rayLayerMask, unlike
						// the centre ray.
						RaycastHit[] rayHits = Physics.RaycastAll(cornerVector, Vector3.forward, _rayLength);

						_hits.AddRange(rayHits);
					}
				}
			}

			return _hits.ToArray();
		}

		public static ICursorInteractable GetHitTargetFromRaycastResult (RaycastResult _hit)
		{
			// Null is returned for anything without a proxy, an owner, or an interactable owner,
			// so callers can simply skip those hits.
			if(_hit == null || _hit.transform == null)
			{
				return null;
			}

			CollisionProxy cardProxy = _hit.transform.GetComponent<CollisionProxy>();

			if(cardProxy == null || cardProxy.owner == null)
			{
				return null;
			}
				
			ICursorInteractable hitTarget = cardProxy.owner.GetComponent(typeof(ICursorInteractable)) as ICursorInteractable;

			if(	hitTarget == null
			|| 	!hitTarget.IsInteractable)
			{
				return null;
			}

			return hitTarget;
		}

		public static IInfoPopUpInteractable GetInfoPopUpInteractableFromRaycastResult (RaycastResult _hit)
		{
			if(_hit == null || _hit.transform == null)
			{
				return null;
			}

			CollisionProxy cardProxy = _hit.transform.GetComponent<CollisionProxy>();

			if(cardProxy == null || cardProxy.owner == null)
			{
				return null;
			}

			// The owner itself is cast here, while the interactable lookup above uses GetComponent
			// on the owner.
			IInfoPopUpInteractable infoPopUpInteractable = cardProxy.owner as IInfoPopUpInteractable;

			return infoPopUpInteractable;
		}
    }
}
