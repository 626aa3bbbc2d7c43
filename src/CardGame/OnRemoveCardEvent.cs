namespace CardGame {
	/// <summary>
	/// Raised when a card is removed from a collection.
	/// </summary>
	public delegate void OnRemoveCardEvent(ICard _card);
}
