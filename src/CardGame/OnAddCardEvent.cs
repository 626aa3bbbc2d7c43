namespace CardGame {
	/// <summary>
	/// Raised when a card is added to a collection, with the index it was placed at.
	/// </summary>
	public delegate void OnAddCardEvent(ICard _card, int _index);
}
