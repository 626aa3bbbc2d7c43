namespace CardGame {
	/// <summary>
	/// Raised when a slot view is filled.
	/// </summary>
	public delegate void OnSlotViewFilledEvent(ISlottableView _slottedObject);
}
