/*
 * Models one robot's attack or defence circuit: two real slots, top and bottom, plus two phantom
 * slots. From these it derives the circuit's fuel, its value, and its stealth and harmony state.
 * The constructor builds slots by circuit type, applies stealth and short-circuit from the robot's
 * equipped augments, then runs a first recount. Whenever a slot fills, empties or changes value,
 * harmony is rechecked and the fuel and circuit values go to listeners through events; a changed
 * filled count is also reported. Subclasses extend OnSlotFilled to add sound.
 */
using CardGame;
using System;
using System.Collections.Generic;

public class RBCircuitLayout : CardGameLayout<RBActionCard> {

	/// <summary>
	/// Set once in the constructor; it decides which slot types and which augments apply.
	/// </summary>
	public enum CircuitType {
        Attack,
		Defence,
	}

	public RBRobot robot;
	public RBCircuitLayoutSlot topSlot;
	public RBCircuitLayoutSlot bottomSlot;
	public List<RBCircuitLayoutSlot> slotList;

    /// <summary>
    /// While true, CheckForHarmony leaves inHarmony as it is. A complete attack circuit in harmony
    /// then reports HarmonyFuelValue as its value.
    /// </summary>
    public bool attackUnderway = false;

    // This determines if the robot has stealth by the end of the battle phase.
	private bool _hasStealth;
    // This determines if the stealth visuals should actually be rendered in battle phase.
    public bool isStealthActive;

    public event Action<int> OnNumberOfFilledSlotsChanged;
	public event Action<int> OnFuelValueChanged;
	public event Action<int> OnCircuitValueChanged;
    public event Action<bool> OnSetHasStealth;
    public event Action<bool> OnSetStealthActive;
    public event Action<bool> OnHarmonyChange;
    public event Action<bool> OnDisharmonyChange;
    public event Action<bool> OnShowPhantomSlots;

    /// <summary>
    /// The last filled count reported, so OnNumberOfFilledSlotsChanged fires only when the count
    /// actually changes.
    /// </summary>
    public int prevNumFilledSlots = 0;

    /// <summary>
    /// Phantom slots count only in HarmonyFuelValue; their value changes feed the same handler as
    /// the real slots.
    /// </summary>
    public RBPhantomSlot phantomTopSlot { get; private set; }
    public RBPhantomSlot phantomBottomSlot { get; private set; }

    private bool _inHarmony;
    /// <summary>
    /// Every assignment fires OnHarmonyChange even when the value is unchanged, so each
    /// CheckForHarmony run outside an attack notifies listeners.
    /// </summary>
    public bool inHarmony {
        get { return _inHarmony; }
        private set {
            _inHarmony = value;
            if (OnHarmonyChange != null) {
                OnHarmonyChange(inHarmony);
            }
        }
    }

    public CircuitType circuitType { get; private set; }
    public bool IsAttack {
		get {
			return circuitType == CircuitType.Attack;
		}
	}
	public bool IsDefence {
		get {
			return circuitType == CircuitType.Defence;
		}
	}

    /// <summary>
    /// Compares against the base Slots collection while the count walks slotList; AddSlot keeps
    /// both in step.
    /// </summary>
    public bool IsComplete {
        get {
            return NumFilledSlots == Slots.Count;
        }
    }

    /// <summary>
    /// Also true for an incomplete circuit, where both values are 0.
    /// </summary>
    public bool HasBeenDepleted {
        get {
            return TempConsumedValue == CircuitValue;
        }
    }
	public bool AllSlotsEmpty {
		get {
			return NumFilledSlots == 0;
		}
	}

	public int NumFilledSlots {
		get {
			var numFilledSlots = 0;
            for (var i = 0; i < slotList.Count; i++) {
                if (slotList[i].Filled) numFilledSlots++;
			}
			return numFilledSlots;
		}
	}
	/// <summary>
	/// Divides by slotList.Count. With the two slots the constructor makes, one filled slot gives
	/// 0.5.
	/// </summary>
	public float ProportionFilledSlots {
		get {
			return (float) NumFilledSlots / (float) slotList.Count;
		}
	}
	public int NumEmptySlots {
		get {
			return slotList.Count - NumFilledSlots;
		}
	}
	public int FuelValue {
		get {
			return topSlot.FuelValue + bottomSlot.FuelValue;
		}
	}
    /// <summary>
    /// A fixed cap of 10, independent of slot contents.
    /// </summary>
    public int MaxFuelValue {
        get {
            return 10;
        }
    }
    /// <summary>
    /// Stealth takes priority over harmony. A stealthed circuit counts 3 per filled slot whatever
    /// its fuel, so two filled slots give 6. Otherwise harmony doubles FuelValue, so 3 and 3 give
    /// 12.
    /// </summary>
    public int StealthAndHarmonyFuelValue {
        get {
            if(HasStealth) {
                return NumFilledSlots * 3;
            } else if (inHarmony) {
                return FuelValue * 2;
            } 
            return FuelValue;
        }
    }
    /// <summary>
    /// Adds the phantom slots' fuel. CircuitValue uses this only for an attack in harmony with an
    /// attack underway.
    /// </summary>
    public int HarmonyFuelValue {
        get {
            return topSlot.FuelValue +
                   phantomTopSlot.FuelValue +
                   bottomSlot.FuelValue +
                   phantomBottomSlot.FuelValue;
        }
    }
    /// <summary>
    /// An incomplete circuit is worth 0. With top 4 and bottom 4 it is worth 8 out of harmony and
    /// 16 in harmony. During an underway attack in harmony it is worth 8 plus whatever the phantom
    /// slots hold.
    /// </summary>
    public int CircuitValue {
        get {
            if (IsComplete) {
                if (inHarmony) {
                    if(IsAttack && attackUnderway){
                        return HarmonyFuelValue;
                    }
                    return FuelValue * 2;
                } 
                return FuelValue;
                
            }
            return 0;
        }
    }

    /// <summary>
    /// Sums only the real slots, and only when complete, so it pairs with CircuitValue in
    /// HasBeenDepleted.
    /// </summary>
    public int TempConsumedValue {
        get {
            if (IsComplete) {
                return topSlot.tempConsumedValue + bottomSlot.tempConsumedValue;
            }
            return 0;
        }
    }

	/// <summary>
	/// Phantom slots are created and hooked before the real slots. The harmony state is reset
	/// before any slot exists.
	/// </summary>
	public RBCircuitLayout(RBRobot robot, CircuitType circuitType) {
		this.robot = robot;
		this.circuitType = circuitType;
		prevNumFilledSlots = 0;

		slotList = new List<RBCircuitLayoutSlot>();
        phantomTopSlot = new RBPhantomSlot(this);
        phantomBottomSlot = new RBPhantomSlot(this);
        phantomTopSlot.OnSlotValueChanged += HandleOnSlotValueChanged;
        phantomBottomSlot.OnSlotValueChanged += HandleOnSlotValueChanged;
        inHarmony = false;
        if(IsAttack) {
			topSlot = CreateSlot(SlotType.TopAttack);
			bottomSlot = CreateSlot(SlotType.BottomAttack);
            // Stealth comes from an attack-specific augment here and from a defence-specific one
            // below. The short-circuit amount is the total over the augment category and is always
            // applied to the top slot.
            if (robot.robot.augmentManager.HasEquippedAugmentById(AugmentId.AttackStealth)) {
                SetHasStealth(true);
            }
            bool hasShortCircuit = robot.robot.augmentManager.HasEquippedAugmentByCategory(AugmentCategory.AttackShortCircuit);
            if (hasShortCircuit) {
                var attackValue = robot.robot.augmentManager.AugmentTotalValueByCategory(AugmentCategory.AttackShortCircuit);
                topSlot.SetShortCircuit(attackValue);
            }
        } else if (IsDefence){
			topSlot = CreateSlot(SlotType.TopDefence);
			bottomSlot = CreateSlot(SlotType.BottomDefence);

            if (robot.robot.augmentManager.HasEquippedAugmentById(AugmentId.DefenceStealth)) {
                SetHasStealth(true);
            }
            bool hasShortCircuit = robot.robot.augmentManager.HasEquippedAugmentByCategory(AugmentCategory.DefenceShortCircuit);
            if (hasShortCircuit) {
                var defenceValue = robot.robot.augmentManager.AugmentTotalValueByCategory(AugmentCategory.DefenceShortCircuit);
                topSlot.SetShortCircuit(defenceValue);
            }
		}
        
        // This first recount runs CheckForHarmony, which reads topSlot and bottomSlot, so it must
        // come after both are created.
        ChangeNumberOfFilledSlots(NumFilledSlots);
    }

	/// <summary>
	/// Each slot is registered in slotList and in the base layout under its slot type's name. It is
	/// then wired to this layout's fill, empty and value handlers.
	/// </summary>
	private RBCircuitLayoutSlot CreateSlot(SlotType slotType) {
		var slot = new RBCircuitLayoutSlot(this);
        slot.type = slotType;
		AddSlot(slotType.ToString(), slot);
        slot.OnSlotFilled += OnSlotFilled;
		slot.OnSlotEmptied += OnSlotEmptied;
		slot.OnSlotValueChanged += HandleOnSlotValueChanged;
		return slot;
	}

	/// <summary>
	/// Only the filled count is reported after the base empties the slots; neither fuel nor circuit
	/// value events are raised here.
	/// </summary>
	public override void EmptySlots() {
		base.EmptySlots();
		if (OnNumberOfFilledSlotsChanged != null){
			OnNumberOfFilledSlotsChanged(NumFilledSlots);
		}
	}

	/// <summary>
	/// Serves both real and phantom slots. Harmony is rechecked first, so the CircuitValue sent
	/// last reflects it.
	/// </summary>
	protected virtual void HandleOnSlotValueChanged(int newSlotValue) {
		CheckForHarmony();

		if (OnFuelValueChanged != null){
			OnFuelValueChanged(FuelValue);
		}

		if (OnCircuitValueChanged != null) {
			OnCircuitValueChanged(CircuitValue);
		}
	}

    /// <summary>
    /// Outside an attack, inHarmony is reset and recomputed on each call. A harmony augment model
    /// on this robot is activated only when both real slots hold equal fuel, such as 3 and 3, and
    /// is deactivated otherwise. With no such model, the opponent's Disharmony augment is toggled
    /// the same way, provided this robot has a harmony augment for this circuit, and
    /// OnDisharmonyChange reports the result.
    /// </summary>
    public void CheckForHarmony() {
        if (!attackUnderway) {
            inHarmony = false;

            var isFullyFueled = !topSlot.IsEmpty && !bottomSlot.IsEmpty && topSlot.FuelValue == bottomSlot.FuelValue;

            AugmentModel harmonyModel = robot.robot.augmentManager.CheckForHarmony(this);
            if (harmonyModel != null) {
                if (isFullyFueled) {
                    inHarmony = true;
                    harmonyModel.Activate(true);
                } else {
                    inHarmony = false;
                    harmonyModel.Deactivate();
                }
            } else {
                // With no opponent, nothing about disharmony changes.
                var opponent = robot.RetrieveOpponent();
                if (opponent != null) {
                    AugmentModel disharmonyModel = robot.RetrieveOpponent().robot.augmentManager.RetrieveEquippedAugment(AugmentId.Disharmony);
                    var isAttackAugment = robot.robot.augmentManager.HasEquippedAugmentById(AugmentId.AttackHarmony) && circuitType == CircuitType.Attack;
                    var isDefenceAugment = robot.robot.augmentManager.HasEquippedAugmentById(AugmentId.DefenceHarmony) && circuitType == CircuitType.Defence;
                    var hasHarmonyAugmentOnEitherCircuit = robot.robot.augmentManager.HasEquippedAugmentById(AugmentId.Harmony) || isAttackAugment || isDefenceAugment;
                    if (hasHarmonyAugmentOnEitherCircuit && disharmonyModel != null) {
                        if (isFullyFueled) {
                            disharmonyModel.Activate(true);
                            if (OnDisharmonyChange != null) {
                                OnDisharmonyChange(true);
                            }
                        } else {
                            disharmonyModel.Deactivate();
                            if (OnDisharmonyChange != null) {
                                OnDisharmonyChange(false);
                            }
                        }
                    }
                }
            }
        }        
    }

    /// <summary>
    /// Keeps slotList in the same insertion order as the base layout's slots.
    /// </summary>
    public override void AddSlot(string name, CardGameSlot newSlot) {
		slotList.Add(newSlot as RBCircuitLayoutSlot);
        base.AddSlot(name, newSlot);
    }

	/// <summary>
	/// Shared by the fill and empty handlers and the constructor. Fuel and circuit values are
	/// always pushed, but the filled-count event fires only when the count differs from
	/// prevNumFilledSlots.
	/// </summary>
	protected virtual void ChangeNumberOfFilledSlots(int numFilledSlots) {
		CheckForHarmony();

		if (OnFuelValueChanged != null) {
			OnFuelValueChanged(FuelValue);
		}

		if (OnCircuitValueChanged != null) {
			OnCircuitValueChanged(CircuitValue);
		}
		
		if (prevNumFilledSlots != numFilledSlots){
			prevNumFilledSlots = numFilledSlots;
			if (OnNumberOfFilledSlotsChanged != null){
				OnNumberOfFilledSlotsChanged(numFilledSlots);
			}
		}
    }

	protected virtual void OnSlotFilled(ISlottable newSlottable, bool isShortCircuit) {
		ChangeNumberOfFilledSlots(NumFilledSlots);
    }

	protected virtual void OnSlotEmptied(ISlottable newSlottable) {
		ChangeNumberOfFilledSlots(NumFilledSlots);
    }
    
    /// <summary>
    /// This method and the two below forward only to the two real slots; the phantom slots are not
    /// affected.
    /// </summary>
    public void SetLocksVisible(bool isVisible) {
        topSlot.DispatchOnSetLocksVisible(isVisible);
        bottomSlot.DispatchOnSetLocksVisible(isVisible);
    }

    public void SetLocksSemiTransparent(bool isSemiTransparent) {
        topSlot.DispatchOnSetLockSemiTransparent(isSemiTransparent);
        bottomSlot.DispatchOnSetLockSemiTransparent(isSemiTransparent);
    }

    public void SetSlotsSemiTransparent(bool isSemiTransparent) {
        topSlot.DispatchOnSetSlotSemitransparent(isSemiTransparent);
        bottomSlot.DispatchOnSetSlotSemitransparent(isSemiTransparent);
    }

    /// <summary>
    /// Clears x2 on both slots, rechecks harmony, then resets each slot's short-circuit value.
    /// </summary>
    public void ResetCircuit() {
        SetX2(false);
        CheckForHarmony();
        topSlot.ResetShortCirtcuitValue();
        bottomSlot.ResetShortCirtcuitValue();
    }

    public void ResetCircuitSlotTurnLockState() {
        topSlot.ResetTurnLockState();
        bottomSlot.ResetTurnLockState();
    }

    public void SetX2(bool isX2) {
        topSlot.SetX2(isX2);
        bottomSlot.SetX2(isX2);
    }

    /// <summary>
    /// The flag set by SetHasStealth counts only while the opponent has no AntiStealth augment
    /// equipped.
    /// </summary>
    public bool HasStealth {
        get {
            var opponent = robot.RetrieveOpponent().robot;
            bool antiStealthActive = opponent.augmentManager.HasEquippedAugmentById(AugmentId.AntiStealth);
            return _hasStealth && !antiStealthActive;
        }
    }

    public void SetHasStealth(bool hasStealth) {
        _hasStealth = hasStealth;
        if(OnSetHasStealth != null) {
            OnSetHasStealth(hasStealth);
        }
    }

    /// <summary>
    /// Slots and listeners receive HasToShowStealth, not the raw flag, so stealth visuals appear
    /// only when stealth is both held and active.
    /// </summary>
    public void SetStealthActive(bool isStealthActive) {
        this.isStealthActive = isStealthActive;
        topSlot.DispatchSetStealthActive(HasToShowStealth);
        bottomSlot.DispatchSetStealthActive(HasToShowStealth);

        if(OnSetStealthActive != null) {
            OnSetStealthActive(HasToShowStealth);
        }
    }

    public bool HasToShowStealth {
        get {
            return (HasStealth && isStealthActive);
        }
    }

    /// <summary>
    /// Hiding resets both phantom slots' consumed values and empties them before listeners are
    /// told. Showing only raises the event.
    /// </summary>
    public void ShowPhantomSlots(bool show) {
        if (!show) {
            phantomTopSlot.resetTempConsumedValue();
            phantomBottomSlot.resetTempConsumedValue();
            phantomTopSlot.Empty();
            phantomBottomSlot.Empty();
        }
        if (OnShowPhantomSlots != null) {
            OnShowPhantomSlots(show);
        }
    }

    /// <summary>
    /// Any slot other than topSlot, a phantom slot included, yields topSlot.
    /// </summary>
    public RBCircuitLayoutSlot RetrieveOtherSlot(RBCircuitLayoutSlot slot) {
        if (slot == topSlot) {
            return bottomSlot;
        } else {
            return topSlot;
        }
    }

    //............................DEBUG.................................//
    public string Print() {
        return circuitType + " - Top: " + topSlot.FuelValue + ", Bottom: " + bottomSlot.FuelValue + " (Complete: " + IsComplete + ")";
    }
}
