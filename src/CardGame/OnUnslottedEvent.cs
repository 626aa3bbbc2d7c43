namespace CardGame {
	/// <summary>
	/// Raised when a slottable object leaves a slot, with the slot it left.
	/// </summary>
	public delegate void OnUnslottedEvent(ISlot<ISlottable> _slot);
}
