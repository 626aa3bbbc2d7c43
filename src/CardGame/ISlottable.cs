/*
 * Object that enters and leaves slots, tracking its current container and raising events.
 */
namespace CardGame {
	public interface ISlottable{
		event OnSlottedEvent OnSlotted;
		event OnUnslottedEvent OnUnslotted;

		ISlot<ISlottable> Container{ get; set; }

		void Enter(ISlot<ISlottable> _enteredSlot);
		void Exit();
	}
}
