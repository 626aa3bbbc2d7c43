/*
 * View object that enters and exits slot views, raising events that carry the slot involved.
 */
using System;

namespace CardGame {
	public interface ISlottableView{
		event Action<ISlotView<ISlottableView>> OnSlotted;
		event Action<ISlotView<ISlottableView>> OnUnslotted;

		ISlotView<ISlottableView> ContainerSlot{ get; set; }

		void EnterSlot(ISlotView<ISlottableView> _enteredSlot);
		void ExitSlot();
	}
}
