namespace CardGame {
	/// <summary>
	/// Raised when a slottable object enters a slot.
	/// </summary>
	public delegate void OnSlottedEvent(ISlot<ISlottable> _slot);
}
