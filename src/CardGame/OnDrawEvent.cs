namespace CardGame {
	/// <summary>
	/// Raised when a card is drawn from a deck.
	/// </summary>
	public delegate void OnDrawEvent(ICard _card);
}
