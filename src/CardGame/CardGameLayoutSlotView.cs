using System;
using UnityEngine;

namespace CardGame
{
	/// <summary>
	/// The view of one layout slot, bound to its slot model T. The model's filled and emptied events
	/// reach the overridable handlers; the view side holds one slottable view and is hit by the
	/// cursor through a child CollisionProxy.
	/// </summary>
	public class CardGameLayoutSlotView<T> : RBMVCView<T>, ISlotView<ISlottableView>, IContainsOutline, ICursorInteractable where T : CardGameSlot
	{
		#region Components
		public CollisionProxy CollisionProxy { get; private set; }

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
		protected override void Awake ()
		{
			base.Awake();

			CollisionProxy = GetComponentInChildren<CollisionProxy>();
			if(CollisionProxy != null)
			{
				CollisionProxy.Init(this);
			}
		}

		protected override void SubscribeToModel ()
		{
			model.OnSlotFilled += HandleOnSlotFilled;
			model.OnSlotEmptied += HandleOnSlotEmptied;
			base.SubscribeToModel();
		}

		protected override void UnsubscribeFromModel ()
		{
			model.OnSlotFilled -= HandleOnSlotFilled;
			model.OnSlotEmptied -= HandleOnSlotEmptied;
			base.UnsubscribeFromModel();
		}

		protected virtual void HandleOnSlotFilled (ISlottable newSlottedObject, bool isShortCircuit)
		{
		}

		protected virtual void HandleOnSlotEmptied (ISlottable lastSlottedObject)
		{
		}
		#endregion

		#region ISlotView
		public ISlottableView SlottedObject { get; set; }

		///<summary>The view moves under this slot and takes it as its ContainerSlot. The slot it came from is not emptied.</summary>
		public virtual void FillSlot (ISlottableView _slottableObject)
		{
			SlottedObject = _slottableObject;

			Component slottedComponent = _slottableObject as Component;
			if(slottedComponent != null)
			{
				slottedComponent.transform.SetParent(transform);
				slottedComponent.transform.localPosition = Vector3.zero;
			}

			_slottableObject.EnterSlot(this);
		}

		///<summary>Clears the slot and returns what it held. The object exits only if this is still its ContainerSlot.</summary>
		public virtual ISlottableView EmptySlot ()
		{
			ISlottableView lastSlottedObject = SlottedObject;
			SlottedObject = null;

			if(lastSlottedObject != null && object.ReferenceEquals(lastSlottedObject.ContainerSlot, this))
			{
				lastSlottedObject.ExitSlot();
			}

			return lastSlottedObject;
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
