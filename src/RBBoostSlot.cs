/*
 * Models a robot's boost slot, a slot owned directly by the robot rather than by its attack or
 * defence circuit. It starts hidden and tracks a visibility flag that views learn about through
 * OnSetBoostVisible. After a fill or an explode it re-sends its current visibility with reveal
 * off. A fill also raises OnFilled and plays the boost fuel sound.
 */
using CardGame;
using System;

public class RBBoostSlot : RBCircuitLayoutSlot {

    public event Action<bool, bool> OnSetBoostVisible;
    public event Action OnFilled;

    /// <summary>
    /// owner must be an RBRobot, since RobotOwner and the fill handler cast it.
    /// </summary>
    public RBBoostSlot(object owner) : base(owner) {
        isVisible = false;
    }


    public bool isVisible { private set; get; }

    public string Name { get { return "Boost Slot"; } }

    public RBActionCard BoostCard {
        get {
            if(SlottedObject == null) { return null; }
            return (RBActionCard)SlottedObject;
        }
    }

    /// <summary>
    /// Actually returns null, as this does not belong to either ( Attack / Defence ) circuit
    /// </summary>
    public override RBCircuitLayout CircuitOwner { get { return null; } }

    public override RBRobot RobotOwner { get { return (RBRobot)owner; } }

    public override bool HasStealth { get { return false; } }

    public void DispatchOnSetBoostVisible(bool isVisible, bool doReveal) {
        // Stored before listeners run, so they read the new value from isVisible.
        this.isVisible = isVisible;
        // Reveal is reported only when the slot is made visible and a reveal was asked for.
        bool isRevealed = isVisible && doReveal;

        if (OnSetBoostVisible != null) {
            OnSetBoostVisible(isVisible, isRevealed);
        }
    }

    protected override void HandleOnSlotFilled(ISlottable newSlottedObject) {
        base.HandleOnSlotFilled(newSlottedObject);
        if (OnFilled != null) {
            OnFilled();
        }
        var owner = (RBRobot) this.owner;
        MonoSingleton<AudioManager>.Instance.PlaySFX(MonoSingleton<AudioDatabase>.Instance.FuelBoost, MonoSingleton<AudioDatabase>.Instance.FuelBoostLevel);
        
        // Re-sends the unchanged visibility so listeners refresh after the fill, with reveal
        // forced off.
        DispatchOnSetBoostVisible(isVisible, false);
    }

    public override void Explode() {
        base.Explode();
        DispatchOnSetBoostVisible(isVisible, false);
    }

    /// <summary>
    /// An empty slot gives false. A filled one casts its card to IRBBoostCard, so the slotted card
    /// must implement it.
    /// </summary>
    public bool CanCurrentBoostBeKilled() {
        if (!Filled) {
            return false;
        }
        return ((IRBBoostCard)BoostCard).canBeKilled;
    }

    /// <summary>
    /// A boost slot can never be locked, whichever robot asks.
    /// </summary>
    public override bool CanBeLocked(RBRobot robot) {
        return false;
    }

    public string Print() {
        if (Filled) {
            return "Boost ( " + BoostCard.Name + " ): " + FuelValue;
        }

        return "Boost: Empty";
    }

}
