using UnityEngine;

namespace CardGame
{
	/// <summary>
	/// A scene slot that holds one slottable view: filling parents the view to this slot and enters
	/// it; emptying releases it.
	/// </summary>
	public class CardGameSlotView<T> : MonoBehaviour, ISlotView<ISlottableView> where T : CardGameSlot
	{
		public ISlottableView SlottedObject { get; set; }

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

		protected virtual void Start ()
		{
		}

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
	}
}
