/*
 * View-side slot that holds one slottable view, filled or emptied through methods.
 */
namespace CardGame {
	public interface ISlotView<T> where T : ISlottableView{
		T SlottedObject { get; set; }

		void FillSlot(T _slottableObject);
		T EmptySlot();
	}
}
