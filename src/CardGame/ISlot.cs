/*
 * Declares a slot holding one slottable object, with fill, empty, transfer and swap operations and
 * events for filling and emptying.
 */
namespace CardGame {
	public interface ISlot<T> where T : ISlottable{
		event OnSlotFilledEvent OnSlotFilled;
		event OnSlotEmptiedEvent OnSlotEmptied;

		T SlottedObject { get; }
		bool Filled { get; }

		void FillWith(T _slottableObject);
		void FillWith(T _slottableObject, bool isShortCircuit);
		T Empty();
		T TransferTo(ISlot<T> _otherSlot);
		void SwapWith(ISlot<T> _otherSlot);
	}
}
