namespace CardGame {
	/// <summary>
	/// Marks a card; collections, decks and the card extension methods are typed on it.
	/// </summary>
	public interface ICard {
	}
}
