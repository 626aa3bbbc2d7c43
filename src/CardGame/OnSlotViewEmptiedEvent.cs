namespace CardGame {
	/// <summary>
	/// Raised when a slot view is emptied, with the object that left it.
	/// </summary>
	public delegate void OnSlotViewEmptiedEvent(ISlottableView _lastSlottedObject);
}
