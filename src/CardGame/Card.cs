namespace CardGame
{
	/// <summary>
	/// Base model for every card: a name, a value, whether it accepts input, and the slot it sits in.
	/// </summary>
	public class Card : ICard, ISlottable, INameable
	{
		public event OnSlottedEvent OnSlotted;
		public event OnUnslottedEvent OnUnslotted;

		public string Name { get; set; }
		public int Value { get; set; }
		public bool IsInteractable { get; set; }

		///<summary>The slot holding this card; null while it is in none.</summary>
		public ISlot<ISlottable> Container { get; set; }

		public Card ()
		{
			IsInteractable = true;
		}

		///<summary>Called by a slot when it is filled with this card.</summary>
		public virtual void Enter (ISlot<ISlottable> _enteredSlot)
		{
			Container = _enteredSlot;

			if(OnSlotted != null) OnSlotted(_enteredSlot);
		}

		///<summary>Called by a slot when this card leaves it. Listeners receive the slot that was left.</summary>
		public virtual void Exit ()
		{
			ISlot<ISlottable> lastSlot = Container;
			Container = null;

			if(OnUnslotted != null) OnUnslotted(lastSlot);
		}
	}
}
