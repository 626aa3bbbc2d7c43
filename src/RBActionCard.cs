/*
 * Base for playable cards. Subclasses supply the fuel value and card id. It adds a multiplier that
 * starts at 1, plus methods whose only job is to raise combo, use and multiplier-change events to
 * any listeners.
 */
using System;

public abstract class RBActionCard : RBCard
{
    public event Action OnCombo;
    public event Action OnUse;

    public RBActionCard():base()
    {
        multiplierValue = 1;
        Name = "Unnamed RBActionCard";
    }

    public int multiplierValue { get; private set; }
    public abstract int FuelValue { get; }
    public abstract string cardId { get; }    

    public event Action<int> OnMultiplierChange;

    public override string ToString()
    {
        return Name + "(" + FuelValue + ")";
    }

    public void Combo()
    {        
        if (OnCombo != null)
        {
            OnCombo();
        }
    }

    public void Use()
    {
        if (OnUse != null)
        {
            OnUse();
        }
    }

    /// <summary>
    /// The value is stored before the event fires, so listeners that read multiplierValue see the
    /// new number.
    /// </summary>
    public void SetMultiplier(int newMultiplierValue)
    {
        multiplierValue = newMultiplierValue;
        if (OnMultiplierChange != null)
        {
            OnMultiplierChange(multiplierValue);
        }
    }    
}
