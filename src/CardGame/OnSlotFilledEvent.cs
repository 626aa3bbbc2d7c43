namespace CardGame {
	/// <summary>
	/// Raised when a slot is filled; isShortCircuit tells a short-circuit fill from a normal one.
	/// </summary>
	public delegate void OnSlotFilledEvent(ISlottable _slottedObject, bool isShortCircuit);
}
