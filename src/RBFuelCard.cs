/*
 * Card that carries a fuel number and raises OnChangeFuelValue on each write. Its card type is
 * always FuelCell1, whatever the value.
 */
using System;

public class RBFuelCard : RBCard
{
    public RBFuelCard(int _fuelValue)
    {
        FuelValue = _fuelValue;
        Name = "Fuel Card";
        // Value copies the fuel given at construction; later FuelValue writes do not update it.
        Value = FuelValue;
    }

    public event Action<int> OnChangeFuelValue;

    int fuelValue = 1;
    public int FuelValue {
        get { return fuelValue; }
        set{
            fuelValue = value;
            if(OnChangeFuelValue != null){
                OnChangeFuelValue(fuelValue);
            }
        }
    }

    /// <summary>
    /// One less than the fuel, so fuel 1 gives 0.
    /// </summary>
    public int ZeroIndexedFuelValue
    {
        get
        {
            return fuelValue-1;
        }
    }

    public override string ToString()
    {
        return Name + "(" + fuelValue + ")";
    }

    public override RBCardType cardType
    {
        get
        {
            return RBCardType.FuelCell1;
        }
    }
}
