namespace CardGame {
	/// <summary>
	/// Raised when a slot is emptied, with the object that left it.
	/// </summary>
	public delegate void OnSlotEmptiedEvent(ISlottable _lastSlottedObject);
}
