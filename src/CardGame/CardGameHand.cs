using System.Collections.Generic;

namespace CardGame
{
	/// <summary>
	/// A player's hand. Adding may carry a cost, which this base ignores; subclasses override the
	/// add, remove and clear to keep their cards elsewhere.
	/// </summary>
	public class CardGameHand<T> : ICardCollection<T> where T : ICard
	{
		public event OnAddCardEvent OnAddCard;
		public event OnRemoveCardEvent OnRemoveCard;

		public string Name { get; set; }
		public List<T> Cards { get; private set; }
		public int Count { get { return Cards.Count; } }
		public int MaxCards { get; set; }
		///<summary>True once the hand holds MaxCards or more, i.e. it is full.</summary>
		public bool HasMaxCards { get { return Cards.Count >= MaxCards; } }

		public CardGameHand ()
		{
			Cards = new List<T>();
		}

		///<summary>Adds the card at no cost.</summary>
		public void AddCard (T _newCard)
		{
			AddCard(_newCard, 0);
		}

		public virtual void AddCard (T _newCard, int cost)
		{
			Cards.Add(_newCard);

			if(OnAddCard != null) OnAddCard(_newCard, Cards.Count - 1);
		}

		public virtual bool RemoveCard (T _removedCard)
		{
			if(!Cards.Remove(_removedCard))
			{
				return false;
			}

			if(OnRemoveCard != null) OnRemoveCard(_removedCard);

			return true;
		}

		public virtual void Clear ()
		{
			for (int i = Cards.Count - 1; i >= 0; i--)
			{
				RemoveCard(Cards[i]);
			}
		}
	}
}
