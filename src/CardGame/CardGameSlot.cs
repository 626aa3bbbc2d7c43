namespace CardGame
{
	/// <summary>
	/// A model slot holding at most one slottable object. Filling enters the object and raises
	/// OnSlotFilled; emptying exits it, raises OnSlotEmptied and returns it.
	/// </summary>
	public class CardGameSlot : ISlot<ISlottable>
	{
		public event OnSlotFilledEvent OnSlotFilled;
		public event OnSlotEmptiedEvent OnSlotEmptied;

		///<summary>What the slot belongs to (a layout, a robot, a card); subclasses cast it.</summary>
		public object owner;

		public ISlottable SlottedObject { get; private set; }
		public bool Filled { get { return SlottedObject != null; } }

		public CardGameSlot (object _owner)
		{
			owner = _owner;
		}

		public void FillWith (ISlottable _slottableObject)
		{
			FillWith(_slottableObject, false);
		}

		///<summary>Fills the slot, replacing whatever it held, and enters the object before listeners are told.</summary>
		public virtual void FillWith (ISlottable _slottableObject, bool isShortCircuit)
		{
			SlottedObject = _slottableObject;
			_slottableObject.Enter(this);

			if(OnSlotFilled != null) OnSlotFilled(_slottableObject, isShortCircuit);
		}

		///<summary>Returns the removed object, or null (with no event) when the slot was already empty.</summary>
		public virtual ISlottable Empty ()
		{
			ISlottable lastSlottedObject = SlottedObject;
			if(lastSlottedObject == null)
			{
				return null;
			}

			SlottedObject = null;
			lastSlottedObject.Exit();

			if(OnSlotEmptied != null) OnSlotEmptied(lastSlottedObject);

			return lastSlottedObject;
		}

		public ISlottable TransferTo (ISlot<ISlottable> _otherSlot)
		{
			ISlottable slottedObject = Empty();
			if(slottedObject != null)
			{
				_otherSlot.FillWith(slottedObject);
			}
			return slottedObject;
		}

		public void SwapWith (ISlot<ISlottable> _otherSlot)
		{
			ISlottable mine = Empty();
			ISlottable theirs = _otherSlot.Empty();

			if(theirs != null) FillWith(theirs);
			if(mine != null) _otherSlot.FillWith(mine);
		}
	}
}
