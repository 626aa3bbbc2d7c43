/*
 * Makes the cursor's own slot, so that an object picked up follows the pointer. Filling the slot
 * records the object's previous slot and starts dragging from the cursor's world position.
 * Emptying it stops the drag and notifies listeners. RestoreObjectToLastSlot hands the object back
 * to that recorded slot.
 */
using UnityEngine;

namespace CardGame
{
	public class CardGameCursorSlotView : CardGameSlotView <CardGameSlot>
	{
		//	Components
		public CardGameCursor				cursor;
		public ISlotView <ISlottableView>	lastSlot;

		protected DragGameObject dragger;

		public event OnSlotViewFilledEvent OnSlotFilled;
		public event OnSlotViewEmptiedEvent OnSlotEmptied;

		//  Setup

		protected override void Start ()
		{
			dragger = GetComponent<DragGameObject>();

			base.Start();
		}

		public override void FillSlot (ISlottableView _slottableObject)
		{
			// Read before base.FillSlot runs, so it is the container the object had when it
			// arrived.
			lastSlot = _slottableObject.ContainerSlot;

			dragger.SetPosition(cursor.GetWorldPosition());
			dragger.StartDragging(cursor.GetWorldPosition());

			base.FillSlot(_slottableObject);

			if(OnSlotFilled != null) OnSlotFilled(SlottedObject);
		}

		///<summary>Releases the current slottedObject.</summary>
		public override ISlottableView EmptySlot ()
		{
			dragger.StopDragging(false);

			// Raised before base.EmptySlot, so listeners receive the object being released.
			if(OnSlotEmptied != null) OnSlotEmptied(SlottedObject);

			return base.EmptySlot();
		}

		///<summary>Animates slottedObject back to the last slot it was in, then removes it from the cursor.</summary>
		public void RestoreObjectToLastSlot ()
		{
			lastSlot.FillSlot(SlottedObject);
			EmptySlot();
		}
    }
}
