/// <summary>
/// Action card with no fuel that carries a damage value. The value is 1 by default, or is set by
/// the constructor or SetDamageValue with no range check. cardValue returns it, ToString shows it
/// as Name(value), and the type and id are fixed to damage.
/// </summary>
public class RBDamageCard : RBNoFuelActionCard, IValueCard
{
    public int damageValue { get; private set; }

    public RBDamageCard():base()
    {
        Name = "Damage";
        damageValue = 1;
    }

    public RBDamageCard(int damageValue)
    {
        Name = "Damage";
        SetDamageValue(damageValue);
    }

    public override string ToString()
    {
        return Name + "(" + damageValue + ")";
    }

    public override RBCardType cardType
    {
        get
        {
            return RBCardType.Damage;
        }
    }

    public override string cardId
    {
        get
        {
            return "damage";
        }
    }

    public void SetDamageValue(int newDamageValue)
    {
        damageValue = newDamageValue;
    }
    
    public int cardValue
    {
        get
        {
            return damageValue;
        }
    }
}
