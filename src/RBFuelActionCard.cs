/*
 * Base for action cards whose fuel comes from a fuel card held in their own slot. FuelValue reads
 * that card and gives 0 while the slot is not filled. FuelCard casts whatever the slot holds.
 */
using CardGame;
using UnityEngine;

public abstract class RBFuelActionCard : RBActionCard, IFuelable
{
    public RBFuelActionCard() : base()
    {
        Name = "Unnamed RBFuelActionCard";
        fuelCardSlot = new CardGameSlot(this);
    }

    /// <summary>
    /// Runs the parameterless constructor first so the slot exists before the fuel card is placed
    /// in it.
    /// </summary>
    public RBFuelActionCard(RBFuelCard fuelCard) : this()
    {
        fuelCardSlot.FillWith(fuelCard);
    }
    
    public ISlot<ISlottable> fuelCardSlot { get; set; }

    public bool Fueled
    {
        get { return fuelCardSlot.Filled; }
    }

    public override int FuelValue
    {
        get
        {
            if (Fueled)
            {
                RBFuelCard fuelCard = (RBFuelCard)fuelCardSlot.SlottedObject;
                return fuelCard.FuelValue;
            }
            return 0;
        }
    }

    public RBFuelCard FuelCard
    {
        get
        {
            RBFuelCard fuelCard = (RBFuelCard)fuelCardSlot.SlottedObject;
            return fuelCard;
        }
    }

    /// <summary>
    /// Clamps to the range 0 to 5 (7 becomes 5, -1 becomes 0), then puts the same card back into
    /// the slot. The slot must already hold a fuel card.
    /// </summary>
    public void UpdateFuelValue(int newValue)
    {
        RBFuelCard card = (RBFuelCard)fuelCardSlot.SlottedObject;
        card.FuelValue = Mathf.Clamp(newValue, 0, 5);

        fuelCardSlot.FillWith(card);
    }
}
