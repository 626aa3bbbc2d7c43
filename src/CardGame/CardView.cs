using System;
using UnityEngine;

namespace CardGame
{
	/// <summary>
	/// Base view of a card: bound to a Card model, slottable into slot views, outlined, and hit by
	/// the cursor through a child CollisionProxy.
	/// </summary>
	public class CardView : MonoBehaviour, ISlottableView, IContainsOutline, ICursorInteractable
	{
		#region Model
		public Card model { get; private set; }
		#endregion

		#region Components
		public SpriteRenderer spriteRenderer;
		public CollisionProxy collisionProxy { get; private set; }

		private OutlineRenderer outlineRenderer;
		public OutlineRenderer OutlineRenderer
		{
			get
			{
				// Found and initialised on first access, as Button does.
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
		#endregion

		#region Setup
		protected virtual void Awake ()
		{
			// Links the collider to this view so cursor raycasts resolve to it; a view without a
			// proxy (such as a slotted fuel cell) is simply never hit.
			collisionProxy = GetComponentInChildren<CollisionProxy>();
			if(collisionProxy != null)
			{
				collisionProxy.Init(this);
			}
		}

		public virtual void Init ()
		{
		}

		///<summary>Unsubscribes from the old model before the swap and subscribes to the new one after it; null only detaches.</summary>
		public virtual void ChangeModel (Card newModel)
		{
			if(model != null)
			{
				UnsubscribeFromModel();
			}

			model = newModel;

			if(model != null)
			{
				SubscribeToModel();
			}
		}

		protected virtual void SubscribeToModel ()
		{
		}

		protected virtual void UnsubscribeFromModel ()
		{
		}

		///<summary>Releases the model's subscriptions, so a destroyed view is no longer called.</summary>
		protected virtual void OnDestroy ()
		{
			ChangeModel(null);
		}
		#endregion

		#region ISlottableView
		public event Action<ISlotView<ISlottableView>> OnSlotted;
		public event Action<ISlotView<ISlottableView>> OnUnslotted;

		public ISlotView<ISlottableView> ContainerSlot { get; set; }

		///<summary>Assigns the slot before raising OnSlotted, so listeners can read ContainerSlot.</summary>
		public virtual void EnterSlot (ISlotView<ISlottableView> _enteredSlot)
		{
			ContainerSlot = _enteredSlot;

			if(OnSlotted != null) OnSlotted(_enteredSlot);
		}

		///<summary>Raised before ContainerSlot is cleared, so listeners receive the slot being left.</summary>
		public virtual void ExitSlot ()
		{
			if(OnUnslotted != null) OnUnslotted(ContainerSlot);

			ContainerSlot = null;
		}
		#endregion

		#region ICursorInteractable
		public event Action<bool> OnChangeIsInteractable;

		private bool isInteractable = true;
		///<summary>Setting this always raises OnChangeIsInteractable, even when the value is the same.</summary>
		public bool IsInteractable
		{
			get { return isInteractable; }
			set
			{
				isInteractable = value;

				if(OnChangeIsInteractable != null) OnChangeIsInteractable(isInteractable);
			}
		}

		public event Action<CardGameCursor> OnCursorDown;
		public event Action<CardGameCursor> OnCursorHold;
		public event Action<CardGameCursor> OnCursorUp;
		public event Action<CardGameCursor> OnCursorOver;
		public event Action<CardGameCursor> OnCursorStay;
		public event Action<CardGameCursor> OnCursorExit;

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
		#endregion
	}
}
