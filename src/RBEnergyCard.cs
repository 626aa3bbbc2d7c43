/// <summary>
/// Action card with no fuel that carries an energy value. The value is 1 by default, or is set by
/// the constructor or SetEnergyValue with no range check. cardValue returns it, ToString shows it
/// as Name(value), and the type and id are fixed to energy.
/// </summary>
public class RBEnergyCard : RBNoFuelActionCard, IValueCard
{
    public int energyValue { get; private set; }

    public RBEnergyCard():base()
    {
        Name = "Energy";
        energyValue = 1;
    }

    public RBEnergyCard(int energyValue)
    {
        Name = "Energy";
        SetEnergyValue(energyValue);
    }

    public override string ToString()
    {
        return Name + "(" + energyValue + ")";
    }

    public override RBCardType cardType
    {
        get
        {
            return RBCardType.Energy;
        }
    }

    public override string cardId
    {
        get
        {
            return "energy";
        }
    }
    
    public void SetEnergyValue(int newEnergyValue)
    {
        energyValue = newEnergyValue;
    }

    public int cardValue
    {
        get
        {
            return energyValue;
        }
    }
}
