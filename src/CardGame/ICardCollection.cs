/*
 * Defines a named, countable collection of cards with add and remove events and a settable card
 * cap.
 */
namespace CardGame {
	public interface ICardCollection<T> : INameable, ICountable where T : ICard{
		event OnAddCardEvent OnAddCard;
		event OnRemoveCardEvent OnRemoveCard;

		void AddCard(T _newCard);
		bool RemoveCard(T _removedCard);

		int MaxCards { get; set; }
		bool HasMaxCards { get; }
	}
}
