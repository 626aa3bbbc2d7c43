/*
 * A board slot that holds one action card and carries its fuel value and its lock, x2 and
 * short-circuit state, turning game actions into events for views. FillWith subscribes the slot to
 * the held card's fuel card, so later fuel changes come back out as OnSlotValueChanged. A card
 * without fuel is paired with a new zero fuel card instead. Owner, robot and stealth are read from
 * the circuit layout given to the constructor. A short circuit fills the slot with an upgrade card
 * of the capped fuel and blocks emptying.
 */
using System;
using UnityEngine;
using CardGame;

public class RBCircuitLayoutSlot : CardGameSlot
{
    public event Action<int> OnSlotValueChanged;
    public event Action<int> OnShowOverchargedTempValue;

    // outcomes attached to slot
    public event Action<bool, bool> OnShowRandomOutcome;
    public event Action<int, int, bool> OnShowRandomHackOutcome;
    public event Action<int, bool, bool> OnShowLockOutcome;
    public event Action<int, int, bool> OnOutcomeValueChanged;
    public event Action OnClearOutcomeValue;
    public event Action<int, int> OnTempConsumedValueChanged;

    public event Action<bool> OnSetLocksVisible;
    public event Action<bool> OnSetLockSemiTransparent;
    public event Action<bool> OnSetSlotSemiTransparent;
    public event Action<bool> OnSetX2;
    public event Action<bool> OnSetHasStealth;
    public event Action<bool> OnSetStealthSlotVisible;

    public bool isX2 { get; private set; }
    public bool isLocked { get; private set; }

    public RBCircuitLayoutSlot(object owner) : base(owner)
    {
        isX2 = false;
        isLocked = false;
    }
    
    public int shortCircuitFuelValue { get; private set; }
    public bool hasBeenUnlockedThisTurn { get; private set; }
    public int tempConsumedValue { get; private set; }

    public event Action<int> OnHack;
    public event Action<int> OnGlitch;
    public event Action OnHackEnd;
    public event Action OnGlitchEnd;

    public event Action<int> OnSwap;
    public event Action<bool, bool> OnLock;
    public event Action OnSwapEnd;
    public event Action OnLockEnd;
    
    public event Action OnLockStatusChanged;
    public event Action OnExplode;
    public event Action OnRewire;

    public SlotType type;
    public Transform viewTransform;

    /// <summary>
    /// Caps the value at 5 (so 7 becomes 5), then fills the slot with an upgrade card of that fuel.
    /// A value of 0 or less leaves HasShortCircuit false, so Empty keeps working.
    /// </summary>
    public void SetShortCircuit(int shortCircuitFuelValue)
    {
        if(shortCircuitFuelValue > 5)
        {
            shortCircuitFuelValue = 5;
        }
        
        this.shortCircuitFuelValue = shortCircuitFuelValue;
        FillWithUpgradeEither(shortCircuitFuelValue, true);
    }
    /// <summary>
    /// The base call runs first so SlottedObject is set before the fuel card is looked up. A card
    /// that is not a fuel action card gets a new zero fuel card, so there is still something to
    /// subscribe to.
    /// </summary>
    public override void FillWith(ISlottable _slottableObject, bool isShortCircuit)
    {
        base.FillWith(_slottableObject, isShortCircuit);

        var newSlottedObject = (RBActionCard)_slottableObject;
        RBFuelCard fuelCard = new RBFuelCard(0);
        if (newSlottedObject.IsFuelActionCard())
        {
            RBFuelActionCard fuelActionCard = (RBFuelActionCard)newSlottedObject;
            fuelCard = fuelActionCard.FuelCard;
        }

        HandleOnSlotFilled(fuelCard);
    }

    /// <summary>
    /// Hooks the fuel card's change event so a later FuelValue write on that card reaches this
    /// slot's OnSlotValueChanged listeners.
    /// </summary>
    protected virtual void HandleOnSlotFilled(ISlottable newSlottedObject)
    {
        var fuelCard = (RBFuelCard)newSlottedObject;
        if(fuelCard != null)
        {
            fuelCard.OnChangeFuelValue += HandleOnChangeFuelValue;
        }        
    }

    private void HandleOnSlotEmptied(ISlottable lastSlottedObject)
    {
        var fuelCard = (RBFuelCard)lastSlottedObject;
        if (fuelCard != null)
        {
            fuelCard.OnChangeFuelValue -= HandleOnChangeFuelValue;
        }
    }

    void HandleOnChangeFuelValue(int newFuelValue)
    {
        if (OnSlotValueChanged != null)
        {
            OnSlotValueChanged(newFuelValue);
        }
    }

    public void ShowRandomOutcome(bool show, bool positive = true)
    {
        if (OnShowRandomOutcome != null)
        {
            OnShowRandomOutcome(show, positive);
        }
    }

    public void ShowRandomHackOutcome(int startValue, int value, bool show)
    {
        if (OnShowRandomHackOutcome != null)
        {
            OnShowRandomHackOutcome(startValue, value, show);
        }
    }

    /// <summary>
    /// Sends the slot's current FuelValue along with the flags, so listeners get 0 when the slot is
    /// empty or holds a card without fuel.
    /// </summary>
    public void ShowLockOutcome(bool show, bool isMine = true)
    {
        if (OnShowLockOutcome != null)
        {
            OnShowLockOutcome(FuelValue, show, isMine);
        }
    }
    
    public void ShowOverchargedTempValue(int value)
    {
        if (OnShowOverchargedTempValue != null)
        {
            OnShowOverchargedTempValue(value);
        }
    }

    public void UpdateOutcomeValue(int value, bool show)
    {
        if (OnOutcomeValueChanged != null)
        {
            OnOutcomeValueChanged(FuelValue, value, show);
        }            
    }

    public void ClearOutcomeValues()
    {
        if(OnClearOutcomeValue != null)
        {
            OnClearOutcomeValue();
        }
    }

    /// <summary>
    /// The total builds up across calls until resetTempConsumedValue. Each change sends the current
    /// FuelValue and the running total, so adding 2 then 1 reports 2, then 3.
    /// </summary>
    public void addTempConsumedValue(int value)
    {
        tempConsumedValue += value;

        if(OnTempConsumedValueChanged != null)
        {
            OnTempConsumedValueChanged(FuelValue, tempConsumedValue);
        }
    }
    
    public void resetTempConsumedValue()
    {
        tempConsumedValue = 0;

        if (OnTempConsumedValueChanged != null)
        {
            OnTempConsumedValueChanged(FuelValue, tempConsumedValue);
        }
    }

    /// <summary>
    /// Reads and writes go through the held card's fuel card; an empty slot or a card without fuel
    /// reads as 0. Writing to a card without fuel does nothing, and writing to an empty slot only
    /// logs a warning. A successful write raises the fuel card's event and so OnSlotValueChanged.
    /// </summary>
    public int FuelValue
    {
        get
        {
            if (Filled)
            {
                var newSlottedObject = (RBActionCard)SlottedObject;
                if (newSlottedObject.IsFuelActionCard())
                {
                    RBFuelActionCard fuelActionCard = (RBFuelActionCard)newSlottedObject;
                    return fuelActionCard.FuelCard.FuelValue;
                }
                else
                {
                    return 0;
                }

            }
            return 0;
        }

        set
        {
            if (Filled)
            {
                var newSlottedObject = (RBActionCard)SlottedObject;
                if (newSlottedObject.IsFuelActionCard())
                {
                    int newValue = value;

                    RBFuelActionCard fuelActionCard = (RBFuelActionCard)newSlottedObject;
                    fuelActionCard.FuelCard.FuelValue = newValue;
                }
            } else
            {
                Debug.LogWarning("THE SLOT IS NOT FILLED.");
            }
        }
    }

    /// <summary>
    /// While the owning layout has stealth and the slot is filled, this returns a fixed 3 in place
    /// of the real fuel. Otherwise it returns FuelValue.
    /// </summary>
    public int OpponentStealthFuelValue
    {
        get
        {
            if (HasStealth && Filled)
            {
                return 3;
            }
            else
            {
                return FuelValue;
            }
        }
    }

    public bool IsEmpty
    {
        get
        {
            return SlottedObject == null;
        }
    }

    /// <summary>
    /// A short-circuited slot keeps its card and returns null. Otherwise listeners get the
    /// lock-status event before the base removal runs.
    /// </summary>
    public override ISlottable Empty()
    {
        if(HasShortCircuit)
        {
            return null;
        }
        LockStatusChanged();
        return base.Empty();
    }

    /// <summary>
    /// A filled slot changes the held card's fuel in place, with no 0 to 5 clamp here, and
    /// subscribes again; the held card must be a fuel action card for the cast to work. An empty
    /// slot is filled with a new upgrade card of that fuel, without a short circuit.
    /// </summary>
    public void UpdateFuelValue(int newValue)
    {
        if (Filled)
        {            
            var fuelActionCard = (RBFuelActionCard)SlottedObject;
            RBFuelCard card = fuelActionCard.FuelCard;
            card.FuelValue = newValue;

            HandleOnSlotFilled(card);
        }
        else
        {
            FillWithUpgradeEither(newValue, false);
        }
        LockStatusChanged();
    }

    /// <summary>
    /// After the explode event the slot is unlocked with no animation. If it was already unlocked,
    /// Lock does nothing further.
    /// </summary>
    public virtual void Explode()
    {
        if(OnExplode != null)
        {
            OnExplode();
        }
        Lock(false, false);
    }
    
    /// <summary>
    /// Marks the slot as unlocked this turn before raising the event; Swap and Glitch do the same.
    /// </summary>
    public void Hack(int hackValue)
    {
        hasBeenUnlockedThisTurn = true;
        if(OnHack != null)
        {
            OnHack(hackValue);
        }
    }

    public void EndHack()
    {
        if(OnHackEnd != null)
        {
            OnHackEnd();
        }
    }


    public void Swap(int swapValue)
    {
        hasBeenUnlockedThisTurn = true;
        if(OnSwap != null)
        {
            OnSwap(swapValue);
        }
    }

    public void EndSwap()
    {
        if(OnSwapEnd != null)
        {
            OnSwapEnd();
        }
    }

    public void Lock(bool isBeingLocked, bool showLockAnimation)
    {
        Lock(isBeingLocked, false, showLockAnimation);
    }

    /// <summary>
    /// Acts only when the lock state changes or forceLock is set, so repeated calls raise no
    /// duplicate events. OnLock fires before isLocked updates, so its listeners still see the old
    /// state. Locking clears hasBeenUnlockedThisTurn and unlocking sets it.
    /// </summary>
    public void Lock(bool isBeingLocked, bool forceLock, bool showLockAnimation)
    {
        if(isLocked != isBeingLocked || forceLock)
        {
            if(OnLock != null)
            {
                OnLock(isBeingLocked, showLockAnimation);
            }
            
            isLocked = isBeingLocked;
            hasBeenUnlockedThisTurn = !isBeingLocked;
            LockStatusChanged();
        }
    }

    public void EndLock()
    {
        if(OnLockEnd != null)
        {
            OnLockEnd();
        }
        LockStatusChanged();
    }

    public void LockStatusChanged()
    {
        if(OnLockStatusChanged != null)
        {
            OnLockStatusChanged();
        }
    }

    public void Glitch(int glitchValue)
    {
        hasBeenUnlockedThisTurn = true;
        if(OnGlitch != null)
        {
            OnGlitch(glitchValue);
        }
    }

    public void EndGlitch()
    {
        if(OnGlitchEnd != null)
        {
            OnGlitchEnd();
        }
    }

    
    public void Rewire()
    {
        if(OnRewire != null)
        {
            OnRewire();
        }
    }

    public void DispatchOnSetLocksVisible(bool isVisible)
    {
        if (OnSetLocksVisible != null)
        {
            OnSetLocksVisible(isVisible);
        }
    }
    
    public void DispatchOnSetLockSemiTransparent(bool isStealthActive)
    {
        if(OnSetLockSemiTransparent != null)
        {
            OnSetLockSemiTransparent(isStealthActive);
        }
    }

    public void DispatchOnSetSlotSemitransparent(bool isStealthActive)
    {
        if (OnSetSlotSemiTransparent != null)
        {
            OnSetSlotSemiTransparent(isStealthActive);
        }
    }

    public void SetX2(bool isX2)
    {
        this.isX2 = isX2;
        if(OnSetX2 != null)
        {
            OnSetX2(isX2);
        }
    }

    public bool CanBeModded
    {
        get
        {
            return Filled;
        }
    }

    /// <summary>
    /// A slot of the given robot can be locked only while it is unlocked; a slot of any other robot
    /// always reports true.
    /// </summary>
    public virtual bool CanBeLocked(RBRobot robot)
    {
        return (RobotOwner == robot) ? !isLocked : true;
    }

    public void DispatchSetStealthActive(bool isVisible)
    {
        if (OnSetStealthSlotVisible != null)
        {
            OnSetStealthSlotVisible(isVisible);
        }
    }

    /// <summary>
    /// The owner given to the constructor must be an RBCircuitLayout or null, or this cast throws.
    /// </summary>
    public virtual RBCircuitLayout CircuitOwner
    {
        get
        {
            return (RBCircuitLayout)owner;
        }
    }

    public virtual RBRobot RobotOwner
    {

        get
        {
            return CircuitOwner.robot;
        }
    }

    /// <summary>
    /// Returns false when there is no circuit owner; otherwise it defers to the layout.
    /// </summary>
    public bool HasToShowStealth
    {
        get
        {
            if (CircuitOwner == null)
            {
                return false;
            }
            return CircuitOwner.HasToShowStealth;
        }
    }

    public virtual bool HasStealth
    {
        get
        {
            return CircuitOwner.HasStealth;
        }
    }

    /// <summary>
    /// Refills a short-circuited slot with a fresh upgrade card at the stored value; other slots
    /// are left as they are.
    /// </summary>
    public void ResetShortCirtcuitValue()
    {
        if (HasShortCircuit)
        {
            FillWithUpgradeEither(shortCircuitFuelValue, true);
        }
    }
    
    public void ResetTurnLockState()
    {
        hasBeenUnlockedThisTurn = false;
    }
    
    /// <summary>
    /// Gets an upgrade card from the card factory and puts a new fuel card of the given value in
    /// its fuel slot. It then fills this slot with the card, which also subscribes to that fuel
    /// card.
    /// </summary>
    void FillWithUpgradeEither(int fuelValue, bool isShortCircuit)
    {
        var upgradeCard = (RBCardFactory.Get(RBCardType.UpgradeEither) as RBFuelActionCard);
        var fuelCard = new RBFuelCard(fuelValue);

        upgradeCard.fuelCardSlot.FillWith(fuelCard);

        FillWith(upgradeCard, isShortCircuit);
    }
    

    public bool HasShortCircuit
    {
        get { return shortCircuitFuelValue > 0; }
    }

    public bool IsAttack
    {
        get
        {
            return type == SlotType.TopAttack || type == SlotType.BottomAttack;
        }
    }

    public bool IsDefence
    {
        get
        {
            return type == SlotType.TopDefence || type == SlotType.BottomDefence;
        }
    }

    /// <summary>
    /// Takes a snapshot of the slot. The card type name is set only when the slot is filled, and
    /// slotFuel comes from FuelValue, so it is 0 when empty.
    /// </summary>
    public BattleSlotStateData RetrieveStateData()
    {
        var stateData = new BattleSlotStateData();
        stateData.isFilled = Filled;
        stateData.slotFuel = FuelValue;
        if(Filled)
        {
            var modCard = (RBActionCard)SlottedObject;
            stateData.cardType = modCard.cardType.ToString();
        }

        return stateData;
    }
}
