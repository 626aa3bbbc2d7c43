using System.Collections.Generic;

namespace CardGame
{
	/// <summary>
	/// A fixed arrangement of slots that cards of type T are played into.
	/// </summary>
	public class CardGameLayout<T> where T : ICard
	{
		public List<CardGameSlot> Slots { get; private set; }

		public CardGameLayout ()
		{
			Slots = new List<CardGameSlot>();
		}

		public virtual void AddSlot (string name, CardGameSlot newSlot)
		{
			Slots.Add(newSlot);
		}

		///<summary>Empties every filled slot; a slot that refuses (returns null) keeps its object.</summary>
		public virtual void EmptySlots ()
		{
			for (int i = 0; i < Slots.Count; i++)
			{
				if(Slots[i].Filled)
				{
					Slots[i].Empty();
				}
			}
		}
	}
}
