/*
 * Makes an object the cursor can pick out and drive. On Start it registers itself as owner of a
 * child CollisionProxy, so a raycast hit on that collider resolves back to this button. Each
 * cursor callback is passed on to the matching event. IsInteractable decides whether the cursor
 * treats the button as a target, and each assignment is announced to listeners.
 */
using System;
using UnityEngine;

namespace CardGame
{
	/// <summary>
	/// Base class for any button in the game. Has references to outlines and responds to CardGameCursor ICursorInteractable interface calls.
	/// </summary>
	public class Button : MonoBehaviour, IContainsOutline, ICursorInteractable
	{
		public CollisionProxy collisionProxy { get; private set; }
		private bool isInteractable = true;	// Controls visual and interaction state of the button
		public bool IsInteractable
		{
			get { return isInteractable; }
			set 
			{
				// Listeners are notified on every assignment, even when the value does not change.
				isInteractable = value; 

				if(OnChangeIsInteractable != null) OnChangeIsInteractable(isInteractable);
			}
		}
		public event Action<bool> OnChangeIsInteractable;	// For listening to when the button gets enabled/disabled

		[HideInInspector]
		private OutlineRenderer outlineRenderer;
		public OutlineRenderer OutlineRenderer
		{
			get
			{
				// Looked up lazily and Init is run once when a renderer is found. If there is
				// none, the field stays null and the search repeats on each get.
				if(outlineRenderer == null)
				{
					outlineRenderer = GetComponentInChildren<OutlineRenderer>();

					if(outlineRenderer != null)
					{
						outlineRenderer.Init();
					}
				}

				return outlineRenderer;
			}
			set
			{
				outlineRenderer = value;
			}
		}

		public void Enable ()
		{
		}

		public void Disable ()
		{
		}

		private void Start ()
		{
			// Expects a CollisionProxy on this object or a child. Init(this) makes the proxy's
			// owner this button, and CardGameCursor.GetHitTargetFromRaycastResult follows that
			// owner to find the ICursorInteractable.
			collisionProxy = GetComponentInChildren<CollisionProxy>();
			collisionProxy.Init(this);
		}

		#region ICursorInteractable
		public event Action<CardGameCursor> OnCursorDown;
		public event Action<CardGameCursor> OnCursorHold;
		public event Action<CardGameCursor> OnCursorUp;
		public event Action<CardGameCursor> OnCursorOver;
		public event Action<CardGameCursor> OnCursorStay;
		public event Action<CardGameCursor> OnCursorExit;

		/// <summary>
		/// Overrides should call base so that subscribers to these events are still notified.
		/// </summary>
		public virtual void CursorDown (CardGameCursor cursor)
		{
			if(OnCursorDown != null) OnCursorDown(cursor);
		}

		public virtual void CursorHold (CardGameCursor cursor)
		{
			if(OnCursorHold != null) OnCursorHold(cursor);
		}

		public virtual void CursorUp (CardGameCursor cursor)
		{
			if(OnCursorUp != null) OnCursorUp(cursor);
		}

		public virtual void CursorOver (CardGameCursor cursor)
		{
			if(OnCursorOver != null) OnCursorOver(cursor);
		}

		public virtual void CursorStay (CardGameCursor cursor)
		{
			if(OnCursorStay != null) OnCursorStay(cursor);
		}

		public virtual void CursorExit (CardGameCursor cursor)
		{
			if(OnCursorExit != null) OnCursorExit(cursor);
		}
		#endregion ICursorInteractable
	}
}
