/// <summary>
/// Fueled card of type Cash. RetrieveCash multiplies the fuel from GetFuelValue by the multiplier
/// and by 50, so fuel 3 at multiplier 2 gives 300.
/// </summary>
public class RBCashCard : RBFuelActionCard
{    
    public RBCashCard():base()
    {
        Name = "Cash";
    }

    public RBCashCard(RBFuelCard fuelCard) : base(fuelCard)
    {
    }

    public override RBCardType cardType
    {
        get
        {
            return RBCardType.Cash;
        }
    }

    public override string cardId
    {
        get
        {
            return "cash";
        }
    }
    
    public int RetrieveCash()
    {
        return this.GetFuelValue() * multiplierValue * 50;
    }
}
