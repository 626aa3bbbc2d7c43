using System.Collections.Generic;
using UnityEngine;

namespace CardGame
{
	/// <summary>
	/// An ordered, capped list of cards. Every add and remove raises its event, so views can keep one
	/// slot per card.
	/// </summary>
	public class CardGameDeck<T> : ICardCollection<T> where T : ICard
	{
		public event OnAddCardEvent OnAddCard;
		public event OnRemoveCardEvent OnRemoveCard;

		public string Name { get; set; }
		public List<T> Cards { get; private set; }
		public int Count { get { return Cards.Count; } }
		public int MaxCards { get; set; }
		///<summary>True once the deck holds MaxCards or more, i.e. it is full.</summary>
		public bool HasMaxCards { get { return Cards.Count >= MaxCards; } }

		public T this[int index] { get { return Cards[index]; } }

		public CardGameDeck (int _maxCards)
		{
			MaxCards = _maxCards;
			Cards = new List<T>();
		}

		public void AddCard (T _newCard)
		{
			AddCardAtEnd(_newCard);
		}

		public void AddCardAtEnd (T _newCard)
		{
			Cards.Add(_newCard);

			if(OnAddCard != null) OnAddCard(_newCard, Cards.Count - 1);
		}

		///<summary>The index is clamped into the list, so a position past the end adds the card last.</summary>
		public void AddCardAtIndex (T _newCard, int _index)
		{
			int index = Mathf.Clamp(_index, 0, Cards.Count);
			Cards.Insert(index, _newCard);

			if(OnAddCard != null) OnAddCard(_newCard, index);
		}

		public bool RemoveCard (T _removedCard)
		{
			if(!Cards.Remove(_removedCard))
			{
				return false;
			}

			if(OnRemoveCard != null) OnRemoveCard(_removedCard);

			return true;
		}

		///<summary>Removes the cards from the last to the first, raising OnRemoveCard for each.</summary>
		public void Clear ()
		{
			for (int i = Cards.Count - 1; i >= 0; i--)
			{
				RemoveCard(Cards[i]);
			}
		}

		///<summary>The cards that are of type C (subtypes included), in deck order.</summary>
		public List<C> GetCards<C> () where C : ICard
		{
			List<C> cards = new List<C>();
			for (int i = 0; i < Cards.Count; i++)
			{
				if(Cards[i] is C)
				{
					cards.Add((C)(object)Cards[i]);
				}
			}
			return cards;
		}
	}
}
