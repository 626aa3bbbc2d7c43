/*
 * Models one robot taking part in a card battle as a card-game player. It builds and owns the
 * robot's hand, its attack and defence circuits, its boost slot, its action deck and its move-cost
 * manager, and it keeps money and energy in setters that clamp the value and raise change events.
 * An attack runs as StartAttack on the attacker, then LandFist on the defender for each blow,
 * which spends defence slots, then the boost, then health. After that, DispatchOnAttackEnd on the
 * attacker and UpdateCircuitAfterDefence on the defender run timed coroutines that empty and
 * explode the used slots. BattleRobotStateData snapshots money, energy and bonus totals out and
 * back in.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using RedBattleRobots.View;
using RedBattleRobots.Model;
using CardGame;

/// <summary>
/// A battle participant wrapping an RRobot. Most gameplay state lives in the slot, circuit and deck
/// objects built in the constructor, and each of them is given this robot.
/// </summary>
public class RBRobot : CardGamePlayer, IHasMoney<int>, IHasMinEnergy<int>, IHasMaxEnergy<int>
{

	/// <summary>
	/// Chosen in the constructor. It decides the move-weight calculator, whether circuit-complete
	/// pad feedback is wired, and whether random speech is allowed.
	/// </summary>
	bool isAI;
	public RRobot robot;

	Game game;

	public int incrementalAttackHitBonus = 0;
	public bool isOnLeft;

	BooleanPool hasToSpeakRandomPool;

	public event System.Action<bool> onCanAttackChange;

	#region EVENTS
	public event Action OnExplode;

	public event Action<bool> OnAugmentVisibilityChange;


	public event System.Action<bool, int> OnSpeak;

	public RBPlayerController Controller { get; set; }

	public readonly int maxActionCards = 7;

	/// <summary>
	/// Starts at 5. Nothing in this class writes to it after that.
	/// </summary>
	public int lowestFuelAttackTokenUsed = 5;

	public InputController inputController { get; set; }

	public Transform viewTransform { get; set; }

	/// <summary>
	/// These four totals only grow through the Add*Cash methods below, or are overwritten by
	/// InstantiateUserFromStateData. They are copied out by RetrieveStateData.
	/// </summary>
	public int cashTokenCash { get; private set; }
	public int damageBonusValue { get; private set; }
	public int overkillBonusValue { get; private set; }
	public int chainBonusValue { get; private set; }

	#endregion

	/// <summary>
	/// The getter logs an error when no character is set but still returns null, so callers must
	/// handle a null result.
	/// </summary>
	public CharacterProperties Character
	{
		get
		{
			if (character == null)
			{
				Debug.LogError("Player '" + Name + "' does not have a character!");
			}
			return character;
		}
		set
		{
			character = value;
		}
	}

	/// <summary>
	/// Reads health straight from the wrapped robot. A robot at exactly 0 health counts as dead.
	/// </summary>
	public bool Alive
	{
		get
		{
			return robot.Health > 0;
		}
	}

	public event System.Action<RBRobot, int, bool> OnTakeDamage;
	public event Action<int> OnReceiveEnergy;
	public event Action<int> OnUsedCashCard;
	public event Action OnUsedModCard;
	public event Action OnRobotLockStatusChanged;
	public event Action OnLowEnergy;


	#region Money

	private int money;
	/// <summary>
	/// The setter floors the new value at 0: clamping to [0, money] changes only negative values.
	/// For example, going from 10 to -4 stores 0 and reports a delta of -10. OnDeltaMoneyChange
	/// fires before OnChangeMoney, and both fire even when the delta is 0.
	/// </summary>
	public int Money
	{
		get
		{
			return money;
		}
		set
		{
			int oldMoney = money;
			money = value;
			money = Mathf.Clamp(money, 0, money);

			int deltaMoney = money - oldMoney;

			if (OnDeltaMoneyChange != null)
			{
				OnDeltaMoneyChange(deltaMoney);
			}
			if (OnChangeMoney != null)
			{
				OnChangeMoney(money);
			}
		}
	}

	/// <summary>
	/// Money goes through the clamping setter, but cashTokenCash and the OnUsedCashCard event both
	/// get the raw value passed in.
	/// </summary>
	public void AddCashTokenCash(int value)
	{
		Money += value;
		cashTokenCash += value;
		if (OnUsedCashCard != null) OnUsedCashCard(value);
	}

	public void UsedModCard()
	{
		if (OnUsedModCard != null) OnUsedModCard();
	}

	public void HandleRobotLockStatusChanged()
	{
		Debug.Log("LockStatusChanged");
		if (OnRobotLockStatusChanged != null) OnRobotLockStatusChanged();
	}

	/// <summary>
	/// True if any of the four main circuit slots is locked. Phantom slots are not checked. Each
	/// read also writes a debug log line.
	/// </summary>
	public bool hasLockedSlots
	{
		get
		{
			Debug.Log("Model: " + robot.RobotName + ", attackCircuit.topSlot.isLocked = " + attackCircuit.topSlot.isLocked + ", attackCircuit.bottomSlot.isLocked = " + attackCircuit.bottomSlot.isLocked);

			return (attackCircuit.topSlot.isLocked||
			        attackCircuit.bottomSlot.isLocked||
			        defenceCircuit.topSlot.isLocked||
			        defenceCircuit.bottomSlot.isLocked);
		}
	}

	/// <summary>
	/// Credits the cash to Money and to exactly one of the two bonus totals, depending on the
	/// overkill flag.
	/// </summary>
	public void AddDamageCash(int value, bool isOverkill)
	{
		Money += value;
		if (isOverkill)
			overkillBonusValue += value;
		else
			damageBonusValue += value;

	}

	public void AddChainCash(int value)
	{
		Money += value;
		chainBonusValue += value;
	}

	public event System.Action<int> OnChangeMoney;
	
	#endregion


	public bool hasUsedBoost { get; set; }
	
	#region Energy

	/// <summary>
	/// Only the robot whose turn it is gets a non-zero value. The base is FirstTurnNumEnergy plus
	/// the round index. The defender gets +1 in rounds 0 to 3. The EnergyEachTurn augment is added
	/// only while the total is below 6, and the result is then capped at 6. Example: a total of 5
	/// with an augment worth 2 gives 7, which is capped to 6. Each read that uses the augment also
	/// calls Activate on it, so reading this property has a side effect.
	/// </summary>
	public int CurrentTurnEnergy
	{
		get
		{
			if (IsCurrentTurn)
			{
				int energy = RBGameProperties.FirstTurnNumEnergy + Turn.round.RoundIndex; //energy boost each round regardless of whose robot;

				if (game.battleConfig.defender.Robot == robot && Turn.round.RoundIndex < 4)
					energy += 1;

				if (energy < 6)
				{
					//check augment before
					AugmentModel augmentModel = robot.augmentManager.RetrieveEquippedAugmentByCategory(AugmentCategory.EnergyEachTurn);
					if (augmentModel != null)
					{
						energy += augmentModel.augmentData.value;
						augmentModel.Activate();
					}
					
				}
				
				if (energy > 6)
					energy = 6;
				
				return energy;
			}
			else
			{
				return 0;
			}
		}
	}

	private int energy;
	public System.Action<int> OnDeltaMoneyChange;

	/// <summary>
	/// The stored value is clamped to [MinEnergy, MaxEnergy]. The below-zero error can only show up
	/// if MinEnergy is negative. Every set notifies both attack-readiness listeners and energy
	/// listeners, even when the value did not change.
	/// </summary>
	public int Energy
	{
		get
		{
			return energy;
		}
		set
		{
			energy = Mathf.Clamp(value, MinEnergy, MaxEnergy);
			if (Energy < 0)
			{
				Debug.LogError("Something has caused the number of free draws to fall below 0 (" + Energy + ").");
			}
			if (onCanAttackChange != null) onCanAttackChange(HasAttackReady);
			if (OnChangeEnergy != null) OnChangeEnergy(Energy);
		}
	}

	private int minEnergy;
	/// <summary>
	/// Changing the bounds does not re-clamp the current energy. The new bounds only apply on the
	/// next Energy set.
	/// </summary>
	public int MinEnergy
	{
		get
		{
			return minEnergy;
		}
		set
		{
			minEnergy = value;
			if (OnChangeMinEnergy != null) OnChangeMinEnergy(MinEnergy);
		}
	}

	/// <summary>
	/// Defaults to 8. It caps every later Energy assignment.
	/// </summary>
	private int maxEnergy = 8;
	public int MaxEnergy
	{
		get
		{
			return maxEnergy;
		}
		set
		{
			maxEnergy = value;
			if (OnChangeMaxEnergy != null) OnChangeMaxEnergy(MaxEnergy);
		}
	}
	
	/// <summary>
	/// Also defaults to 8. This class only stores the value and notifies listeners; it never reads
	/// it.
	/// </summary>
	private int temporarySpendEnergy = 8;
	public int TemporarySpendEnergy
	{
		get
		{
			return temporarySpendEnergy;
		}
		set
		{
			temporarySpendEnergy = value;
			if (OnChangeTemporarySpendEnergy != null) OnChangeTemporarySpendEnergy(TemporarySpendEnergy);
		}
	}	

	/// <summary>
	/// Needs both a complete attack circuit and at least the attack's energy cost. The raw field is
	/// compared, so the check matches the last clamped value.
	/// </summary>
	public bool HasAttackReady
	{
		get
		{
			return attackCircuit.IsComplete && !(energy < moveCostManager.AttackEnergyCost);
		}
	}

	public event System.Action<int> OnChangeEnergy;
	public event System.Action<int> OnChangeMinEnergy;
	public event System.Action<int> OnChangeMaxEnergy;
	public event System.Action<int> OnChangeTemporarySpendEnergy;

	#endregion

	/// <summary>
	/// Adds the boost card's fuel to the attack circuit's value. BoostedDefenceValue adds the same
	/// card to the defence value, so one boost counts toward both readings.
	/// </summary>
	public int BoostedAttackValue
	{
		get
		{
			int value = attackCircuit.CircuitValue;
			if (boostSlot.Filled)
				value += boostSlot.BoostCard.GetFuelValue();

			return value;
		}
	}

	public int BoostedDefenceValue
	{
		get
		{
			int value = defenceCircuit.CircuitValue;
			if (boostSlot.Filled)
				value += boostSlot.BoostCard.GetFuelValue();

			return value;
		}
	}
	
   public event Action<int> OnDealDamage;

    public event Action<RBRobot, RBRobot> OnStartAttack;

    public event Action<bool> onAttackEnd;

    public event Action OnFistLanded;

    private CharacterProperties character;

    public MoveWeightCalculator weightCalculator { get; private set; }
    public bool useDeflectionOnHit { get; set; }

	/// <summary>
	/// Gives the human player vibration and pad-colour feedback only at the moment the circuit
	/// becomes complete, not for each slot that fills. It is subscribed in the constructor only for
	/// non-AI robots.
	/// </summary>
	void AttackCircuitNumberOfFilledSlotsChanged(int numSlots)
    {
		if (attackCircuit.IsComplete)
		{
			inputController.Vibrate(MonoSingleton<BattleVibrationDatabase>.Instance.attackCharged);
			inputController.SetPadColourOverTime(MonoSingleton<BattlePadColourDatabase>.Instance.attackCharged);
		}
	}

	void DefenceCircuitNumberOfFilledSlotsChanged(int numSlots)
    {
		if (defenceCircuit.IsComplete)
		{
			inputController.Vibrate(MonoSingleton<BattleVibrationDatabase>.Instance.defenceCharged);
			inputController.SetPadColourOverTime(MonoSingleton<BattlePadColourDatabase>.Instance.defenceCharged);
			
		}
    }

    /// <summary>
    /// Each equipped "Lucky" augment adds its matching card type to the action deck's pool. The
    /// checks are independent, so several types can be added. This must run after actionDeck
    /// exists, which is why the constructor calls it right after building the deck.
    /// </summary>
    void UpdateDeckCardPoolFromEquippedAugments()
    {
	    bool hasLuckyAttack = robot.augmentManager.HasEquippedAugmentById(AugmentId.LuckyAttack);
	    if (hasLuckyAttack)
	    {
		    actionDeck.AddCardTypeToCardPool(RBCardType.UpgradeAttack);
	    }
	    
	    bool hasLuckyDefence = robot.augmentManager.HasEquippedAugmentById(AugmentId.LuckyDefence);
	    if (hasLuckyDefence)
	    {
		    actionDeck.AddCardTypeToCardPool(RBCardType.UpgradeDefence);
	    }
	    
	    if (robot.augmentManager.HasEquippedAugmentById(AugmentId.LuckyHack))
	    {
		    actionDeck.AddCardTypeToCardPool(RBCardType.Hack);
	    }
	    
	    if (robot.augmentManager.HasEquippedAugmentById(AugmentId.LuckyGlitch))
	    {
		    actionDeck.AddCardTypeToCardPool(RBCardType.Glitch);
	    }
	    
	    if (robot.augmentManager.HasEquippedAugmentById(AugmentId.LuckySwap))
	    {
		    actionDeck.AddCardTypeToCardPool(RBCardType.Swap);
	    }
	    
	    if (robot.augmentManager.HasEquippedAugmentById(AugmentId.LuckyLock))
	    {
		    actionDeck.AddCardTypeToCardPool(RBCardType.Lock);
	    }
	    
	    if (robot.augmentManager.HasEquippedAugmentById(AugmentId.LuckyCash))
	    {
		    actionDeck.AddCardTypeToCardPool(RBCardType.Cash);
	    }
	    
	    if (robot.augmentManager.HasEquippedAugmentById(AugmentId.LuckyEnergy))
	    {
		    actionDeck.AddCardTypeToCardPool(RBCardType.Energy);
	    }
	    
	    if (robot.augmentManager.HasEquippedAugmentById(AugmentId.LuckyDamage))
	    {
		    actionDeck.AddCardTypeToCardPool(RBCardType.Damage);
	    }
	    
	    if (robot.augmentManager.HasEquippedAugmentById(AugmentId.LuckyBoost))
	    {
		    actionDeck.AddCardTypeToCardPool(RBCardType.StandardBoost);
	    }
    }

	public RBBattleRobotHand hand;
	public RBAttackCircuitLayout attackCircuit;
    public RBDefenceCircuitLayout defenceCircuit;
	public RBBoostSlot boostSlot;
	public RBActionDeck actionDeck;
	public RBRobotMoveCostManager moveCostManager;

    public bool isDockTimed;
    public float elapsedTurnTime = 0;
	public bool inTurnCountdown;
	public bool inTurnPenalty;
    /// <summary>
    /// Returns 22 seconds while a turn penalty is active. Otherwise it returns the versus match's
    /// configured turn time in multiplayer, or 60 seconds offline.
    /// </summary>
    public float MPTurnTime
    {
        get
        {
            if (inTurnPenalty)
                return 22f;
            else
            {
                if (PersistentMonoSingleton<Main>.Instance.isMultiplayer)
                    return game.versusMatch.versusConfig.modeOption.turnTime;
                else
                    return 60f;
            }
        }
    }

    private RBRobot attackTargetRobot;

	/// <summary>
	/// The order matters here. Character, name and money are copied from the robot first. Then the
	/// slot and circuit objects are built, each receiving this robot. The deck is built before the
	/// augments add to its pool. Money is read from the robot before ResetDamageAndMoneyValues is
	/// called on it.
	/// </summary>
	public RBRobot(Game game, RRobot robot, CardGamePlayerManager _playerManager, RBPoolDeck fuelPoolDeck, RBPoolDeck actionPoolDeck, bool isAI, CardGameTeam _team = null) : base(_playerManager, _team)
	{
		this.game = game;
		this.isAI = isAI;
		this.robot = robot;

		LoadPropertiesFromRobot();

        moveCostManager = new RBRobotMoveCostManager(this);
		hand = new RBBattleRobotHand(this);
		attackCircuit = new RBAttackCircuitLayout(this);
		defenceCircuit = new RBDefenceCircuitLayout(this);
		boostSlot = new RBBoostSlot(this);

		if (!isAI)
		{
			attackCircuit.OnNumberOfFilledSlotsChanged += AttackCircuitNumberOfFilledSlotsChanged;
            defenceCircuit.OnNumberOfFilledSlotsChanged += DefenceCircuitNumberOfFilledSlotsChanged;
        }

        actionDeck = new RBActionDeck(actionPoolDeck, fuelPoolDeck);
        UpdateDeckCardPoolFromEquippedAugments();

		// AI robots get the beginner calculator when AI attacks are disabled in Main, and the full
		// calculator otherwise. Human players get the base MoveWeightCalculator.
		if (isAI)
		{
			if (!PersistentMonoSingleton<Main>.Instance.CanAIAttack)
			{
				weightCalculator = new RBRobotMoveWeightCalculator_Beginner();
			}
			else
			{
				weightCalculator = new RBRobotMoveWeightCalculator();
			}
		}
		else
		{
			weightCalculator = new MoveWeightCalculator();
		}

		robot.ResetDamageAndMoneyValues();

		hasToSpeakRandomPool = new BooleanPool(false, true, 5f);

		// All four main slots report lock changes through one handler, so listeners learn that
		// something changed but not which slot.
		attackCircuit.topSlot.OnLockStatusChanged += HandleRobotLockStatusChanged;
		attackCircuit.bottomSlot.OnLockStatusChanged += HandleRobotLockStatusChanged;
		defenceCircuit.topSlot.OnLockStatusChanged += HandleRobotLockStatusChanged;
		defenceCircuit.bottomSlot.OnLockStatusChanged += HandleRobotLockStatusChanged;
	}

	public void StartRobotTurn()
	{
		SetEnergyFromTurn();
	}

	/// <summary>
	/// Replaces the current energy with the per-turn amount rather than adding to it. Off-turn this
	/// yields 0, which the setter then clamps to MinEnergy.
	/// </summary>
	public void SetEnergyFromTurn()
    {
        Energy = CurrentTurnEnergy;
    }
	
	public void DispatchOnLowEnergy()
	{
		if (OnLowEnergy != null)
		{
			OnLowEnergy();
		}
	}

	private void LoadPropertiesFromRobot()
	{
		Character = robot.Character;
		Name = robot.RobotName;
		Money = robot.Money;
	}

	

    /// <summary>
    /// Stores the target and tells listeners the attack started. The damage itself is applied later
    /// through LandFist on the target.
    /// </summary>
    public void StartAttack(RBRobot targetRobot)
    {
        attackTargetRobot = targetRobot;
        if (OnStartAttack != null)
        {
            OnStartAttack(this, targetRobot);
        }
    }

	/// <summary>
	/// OnTakeDamage fires before health changes and fires even for zero or negative damage. When
	/// health drops below 0, the attacker is credited with the whole hit as overkill, not only the
	/// excess. Example: 3 health hit for 5 leaves -2 health and adds 5 to the attacker's overkill.
	/// A hit that lands exactly on 0 adds no overkill.
	/// </summary>
	public void TakeDamage(RBRobot attackRobot, int damage, bool giveCash)
	{
		if (OnTakeDamage != null)
		{
			OnTakeDamage(attackRobot, damage, giveCash);
		}

		if (damage > 0)
		{
			robot.Health -= damage;
			robot.AddReceivedDamage(damage);

			if (robot.Health < 0)
			{
				attackRobot.robot.AddInflictedOverkill(damage);
			}
		}
	}
	
	/// <summary>
	/// Adds energy through the clamping setter. The event reports the amount requested, which can
	/// differ from the amount actually gained at the max bound.
	/// </summary>
	public void ReceiveEnergy(int energy)
	{
		Energy += energy;
		if (OnReceiveEnergy != null)
			OnReceiveEnergy(energy);
	}

    /// <summary>
    /// Unknown slot types log an error and fall back to the attack top slot, so this never returns
    /// null.
    /// </summary>
    public RBCircuitLayoutSlot RetrieveCircuitSlot(SlotType slotType)
    {
        switch (slotType)
        {
            case SlotType.TopAttack:
                return attackCircuit.topSlot;
            case SlotType.BottomAttack:
                return attackCircuit.bottomSlot;
            case SlotType.TopDefence:
                return defenceCircuit.topSlot;
            case SlotType.BottomDefence:
                return defenceCircuit.bottomSlot;
            default:
                Debug.LogError("COULDN'T FIND THE SLOT OF TYPE " + slotType);
                return attackCircuit.topSlot;
        }
    }

	/// <summary>
	/// A plain mean of the two circuits' proportions. Each circuit weighs the same no matter how
	/// many slots it has.
	/// </summary>
	public float ProportionFilledSlots
	{
		get
		{
			float attackProportionFilled = attackCircuit.ProportionFilledSlots;
			float defenceProportionFilled = defenceCircuit.ProportionFilledSlots;
			return (attackProportionFilled + defenceProportionFilled) / 2f;
		}
	}

    /// <summary>
    /// Treats 5 as the highest value a filled slot can hold. Example: 3 filled slots holding 9 fuel
    /// in total gives 9 / 15 = 0.6. With no filled slots the divisor is 0, and the float division
    /// gives NaN or Infinity instead of throwing.
    /// </summary>
    public float AverageFilledSlotValueNormalised
    {
		get
		{
            int totalValue = attackCircuit.FuelValue + defenceCircuit.FuelValue;
            int totalMaxValue = (attackCircuit.NumFilledSlots * 5) + (defenceCircuit.NumFilledSlots * 5);
            return (float)totalValue / (float)totalMaxValue;
        }
	}

    /// <summary>
    /// Listeners hear the result right away. The attacker's circuit is cleared 1.5 seconds later on
    /// the proxy's coroutine runner, because this class is not a MonoBehaviour.
    /// </summary>
    public void DispatchOnAttackEnd(bool attackSuccess)
    {
        if (onAttackEnd != null)
        {
            onAttackEnd(attackSuccess);
        }

        MonoSingleton<MonoBehaviourProxy>.Instance.StartCoroutine(AttackEndCoroutine(attackSuccess));
    }

    IEnumerator AttackEndCoroutine(bool attackSuccess)
    {
        yield return new WaitForSeconds(1.5f);
        EndAttack();
    }

	/// <summary>
	/// Blocks the blow with the first slot that still has unspent fuel, checked in the fixed order
	/// phantom top, top, bottom, phantom bottom. The four defence slots count only while the
	/// defence circuit is complete. After them comes the boost, if the caller allows it. Each block
	/// spends one unit. Example: if the phantom top has 0 fuel and the top has 2, the first two
	/// blows spend the top slot. Only when nothing is left does health take damageValue, and that
	/// path pays cash.
	/// </summary>
	public void LandFist(RBRobot attackRobot, int damageValue, bool canUseBoostForDefence)
	{
		if (defenceCircuit.IsComplete && (defenceCircuit.phantomTopSlot.tempConsumedValue < defenceCircuit.phantomTopSlot.FuelValue))
		{
			Debug.Log("FistHitDefence phantomTopSlot - temp consumed = " + defenceCircuit.phantomTopSlot.tempConsumedValue);
			FistHitDefence(attackRobot, defenceCircuit.phantomTopSlot);
		}
		else if (defenceCircuit.IsComplete && (defenceCircuit.topSlot.tempConsumedValue < defenceCircuit.topSlot.FuelValue))
		{
			Debug.Log("FistHitDefence topSlot - temp consumed = " + defenceCircuit.topSlot.tempConsumedValue);
			FistHitDefence(attackRobot, defenceCircuit.topSlot);
		}
		else if (defenceCircuit.IsComplete && (defenceCircuit.bottomSlot.tempConsumedValue < defenceCircuit.bottomSlot.FuelValue))
		{
			Debug.Log("FistHitDefence bottomSlot - temp consumed = " + defenceCircuit.bottomSlot.tempConsumedValue);
			FistHitDefence(attackRobot, defenceCircuit.bottomSlot);
		}
		else if (defenceCircuit.IsComplete && (defenceCircuit.phantomBottomSlot.tempConsumedValue < defenceCircuit.phantomBottomSlot.FuelValue))
		{
			Debug.Log("FistHitDefence phantomBottomSlot - temp consumed = " + defenceCircuit.phantomBottomSlot.tempConsumedValue);
			FistHitDefence(attackRobot, defenceCircuit.phantomBottomSlot);
		}
		else if (canUseBoostForDefence && (boostSlot.tempConsumedValue < boostSlot.FuelValue))
		{
			Debug.Log("FistHitDefence boostSlot");
			FistHitDefence(attackRobot, boostSlot);
		}
		else
		{
			TakeDamage(attackRobot, damageValue, true);
			MonoSingleton<AudioManager>.Instance.PlaySFX(MonoSingleton<AudioDatabase>.Instance.FistHitHealth, MonoSingleton<AudioDatabase>.Instance.FistHitHealthLevel, false);
		}
	}

	/// <summary>
	/// Casts the slotted object to RBActionCard, so the boost slot is expected to hold only action
	/// cards.
	/// </summary>
	public bool CheckHasBoostKiller()
	{	
		if (boostSlot.Filled)
		{
			RBActionCard boostCard = (RBActionCard)boostSlot.SlottedObject;
			if (boostCard.IsBoostKillerBoost())
			{
				return true;
			}
		}
		
		return false;
	}

	/// <summary>
	/// The effect is placed at the boost slot's view position before the slot is emptied and
	/// exploded.
	/// </summary>
	public void KillBoostCard()
	{
		var boostKillerFx = MonoBehaviour.Instantiate(MonoSingleton<RAssetDatabase>.Instance.battleObjectDatabase.boostKillerFX);
		boostKillerFx.transform.position = boostSlot.viewTransform.position;
		boostSlot.Empty();
		boostSlot.Explode();
	}

	/// <summary>
	/// Spends one unit of the slot's temporary fuel. The boost slot plays its own hit sound, and
	/// every other slot shares the normal fist-hit sound.
	/// </summary>
	private void FistHitDefence(RBRobot attacker, RBCircuitLayoutSlot slot)
	{
		slot.addTempConsumedValue(1);

		if (OnFistLanded != null)
		{
            OnFistLanded();
        }

		if (slot == boostSlot)
		{
			MonoSingleton<AudioManager>.Instance.PlaySFX(MonoSingleton<AudioDatabase>.Instance.FistHitBoost, MonoSingleton<AudioDatabase>.Instance.FistHitBoostLevel, false);
		}
		else
		{
			MonoSingleton<AudioManager>.Instance.PlaySFX(MonoSingleton<AudioDatabase>.Instance.FistHit, MonoSingleton<AudioDatabase>.Instance.FistHitLevel, false);
		}
	}

	/// <summary>
	/// Clears the attacker's used cards and resets the attack circuit. It runs only from the
	/// delayed coroutine.
	/// </summary>
	private void EndAttack()
	{
		attackCircuit.EmptySlots();
        ResetAttackCircuitSlot();
    }

	public void UpdateCircuitAfterDefence(bool attackSuccess)
	{
        MonoSingleton<MonoBehaviourProxy>.Instance.StartCoroutine(UpdateCircuitAfterDefenceCoroutine(attackSuccess));
    }

    /// <summary>
    /// Runs on the defender. A successful hit empties and explodes the defence slots, and also the
    /// attack slots if the robot died, with 0.15 s gaps so the explosions play one after another. A
    /// failed hit only clears the defence outcome values. The boost is discarded either way.
    /// OnExplode fires after a final delay only if health is 0 or less, and then the deflection
    /// flag and the attack multipliers are reset.
    /// </summary>
    IEnumerator UpdateCircuitAfterDefenceCoroutine(bool attackSuccess)
    {
        if (attackSuccess)
        {
			if (robot.Health <= 0)
			{
                attackCircuit.EmptySlots();
                attackCircuit.topSlot.Explode();
                yield return new WaitForSeconds(0.15f);
                attackCircuit.bottomSlot.Explode();
                yield return new WaitForSeconds(0.15f);
			}
			
			defenceCircuit.EmptySlots();
			defenceCircuit.topSlot.Explode();
            yield return new WaitForSeconds(0.15f);
            defenceCircuit.bottomSlot.Explode();
            yield return new WaitForSeconds(0.15f);
        }
        else
        {
			defenceCircuit.topSlot.ClearOutcomeValues();
			defenceCircuit.bottomSlot.ClearOutcomeValues();
		}

        if (!boostSlot.IsEmpty)
        {
	        boostSlot.Empty();
            boostSlot.Explode();
        }

        yield return new WaitForSeconds(0.15f);

        if (robot.Health <= 0)
        {
            if (OnExplode != null)
			{
				OnExplode();
			}
		}

        useDeflectionOnHit = false;
		ResetDefendersAttackCircuitSlot();
    }

	/// <summary>
	/// Raises the explode event right away, without checking health, unlike the coroutine path.
	/// </summary>
	public void Explode()
	{
		if (OnExplode != null)
		{
			OnExplode();
		}
	}

	/// <summary>
	/// Always clears the spent-fuel counters and x2 flags of every defence slot, phantoms included,
	/// and empties the boost. The layout itself is reset only when resetCircuit is true.
	/// </summary>
	public void ResetDefenceCircuitSlot(bool resetCircuit)
	{
		if (resetCircuit)
		{
			defenceCircuit.ResetCircuit();
		}

		defenceCircuit.topSlot.resetTempConsumedValue();
		defenceCircuit.bottomSlot.resetTempConsumedValue();
		defenceCircuit.phantomTopSlot.resetTempConsumedValue();
		defenceCircuit.phantomBottomSlot.resetTempConsumedValue();
		defenceCircuit.SetX2(false);
		defenceCircuit.phantomTopSlot.SetX2(false);
		defenceCircuit.phantomBottomSlot.SetX2(false);
		boostSlot.resetTempConsumedValue();
		boostSlot.Empty();
	}

	/// <summary>
	/// Resets the attack layout by default. Alongside that it clears the defence circuit's x2
	/// flags, not the attack circuit's, and discards the boost.
	/// </summary>
	public void ResetAttackCircuitSlot(bool resetCircuit = true)
    {
        if (resetCircuit)
        {
            attackCircuit.ResetCircuit();
        }

        defenceCircuit.SetX2(false);
        defenceCircuit.phantomTopSlot.SetX2(false);
        defenceCircuit.phantomBottomSlot.SetX2(false);

        boostSlot.resetTempConsumedValue();
        boostSlot.Empty();
    }

    /// <summary>
    /// Clears the attack circuit's x2 flag and calls CheckForHarmony on the cards left there. It is
    /// called at the end of the defender's post-hit coroutine.
    /// </summary>
    public void ResetDefendersAttackCircuitSlot()
    {
        attackCircuit.SetX2(false);
	    
		attackCircuit.CheckForHarmony();
	    
        boostSlot.resetTempConsumedValue();
        boostSlot.Empty();
    }

	public void ResetCircuitSlotTurnLockState()
	{
        attackCircuit.ResetCircuitSlotTurnLockState();
        defenceCircuit.ResetCircuitSlotTurnLockState();
    }

	/// <summary>
	/// Random chatter is allowed for AI robots, or for humans in gamepad mode during a tournament.
	/// The boolean pool then decides whether this call actually speaks.
	/// </summary>
	public void CheckHasToSpeak()
	{
		bool isAvailableToRandomSpeak = isAI
		                                || (PersistentMonoSingleton<UIInputManager>.Instance.IsGamepadInputMode &&
		                                    PersistentMonoSingleton<Main>.Instance.isTournament);
		
		if (isAvailableToRandomSpeak && hasToSpeakRandomPool.Next())
		{
			Speak(false);
		}
	}

	public void SetStealthActive(bool isActive)
	{
		attackCircuit.SetStealthActive(isActive);
		defenceCircuit.SetStealthActive(isActive);
	}

	/// <summary>
	/// A false argument returns every slot. A true argument keeps only slots that report
	/// CanBeModded. The result is a fresh list either way.
	/// </summary>
	public List<RBCircuitLayoutSlot> RetrieveAttackAndDefenceSlotList(bool onlyCanBeModdedSlots)
	{
		List<RBCircuitLayoutSlot> returnList = new List<RBCircuitLayoutSlot>();

		foreach (RBCircuitLayoutSlot slot in AttackAndDefenceSlotList)
		{
			if (slot.CanBeModded || !onlyCanBeModdedSlots)
				returnList.Add(slot);
		}

		return returnList;
	}

	/// <summary>
	/// Builds a new list on every read, with the attack slots first and the defence slots after.
	/// </summary>
	public List<RBCircuitLayoutSlot> AttackAndDefenceSlotList
	{
		get
		{
			List<RBCircuitLayoutSlot> returnList = new List<RBCircuitLayoutSlot>();
			returnList.AddRange(attackCircuit.slotList);
			returnList.AddRange(defenceCircuit.slotList);

			return returnList;
		}
	}

	public RBRobot RetrieveOpponent()
	{
		return ((RBPlayerManager)PlayerManager).RetrieveOpponent(this);
	}

	/// <summary>
	/// Picks a random index within the chosen clip list. The integer Random.Range excludes the
	/// upper bound, and an empty list yields 0. The index is returned so the caller can reuse the
	/// same line, for example by sending it on.
	/// </summary>
	public int Speak(bool isAggresive)
    {
        int index = 0;

		if (isAggresive)
	        index = UnityEngine.Random.Range(0, robot.aggressiveClipList.Count);
		else
			index = UnityEngine.Random.Range(0, robot.casualClipList.Count);
		
		Speak(isAggresive, index);

		return index;
	}
	
	public void Speak(bool isAggresive, int index)
	{
		if (OnSpeak != null)
			OnSpeak(isAggresive, index);
	}

	/// <summary>
	/// True only when every defence slot, checked while the circuit is complete, and the boost have
	/// spent exactly their full fuel. The comparison uses ==, so a counter that goes past the fuel
	/// value also gives false.
	/// </summary>
	public bool HasToExplodeCircuits
	{
		get
		{
			bool explode = true;

			if (defenceCircuit.IsComplete)
			{
				explode = explode && (defenceCircuit.phantomTopSlot.tempConsumedValue == defenceCircuit.phantomTopSlot.FuelValue);
				explode = explode && (defenceCircuit.topSlot.tempConsumedValue == defenceCircuit.topSlot.FuelValue);
				explode = explode && (defenceCircuit.bottomSlot.tempConsumedValue == defenceCircuit.bottomSlot.FuelValue);
				explode = explode && (defenceCircuit.phantomBottomSlot.tempConsumedValue == defenceCircuit.phantomBottomSlot.FuelValue);
			}
			explode = explode && (boostSlot.tempConsumedValue == boostSlot.FuelValue);

			return explode;
		}
	}

	/// <summary>
	/// Circuit locks go semi-transparent on this robot's turn when the opponent is AI and hides its
	/// boost. Slots go semi-transparent under the same turn and AI rule when that circuit has
	/// stealth. Stealth is active exactly when the robot is not visible.
	/// </summary>
	public void SetSlotVisibility(bool isMyTurn, bool isVisible)
	{
		boostSlot.DispatchOnSetBoostVisible(isVisible, false);
		attackCircuit.SetLocksVisible(isVisible);
		defenceCircuit.SetLocksVisible(isVisible);

		RBRobot opponent = RetrieveOpponent();

        var isOpponentHidden = opponent.Controller.isBoostHidden;

        attackCircuit.SetLocksSemiTransparent(isMyTurn && opponent.Controller.IsAI && isOpponentHidden);
        defenceCircuit.SetLocksSemiTransparent(isMyTurn && opponent.Controller.IsAI && isOpponentHidden);

        attackCircuit.SetSlotsSemiTransparent(isMyTurn && opponent.Controller.IsAI && attackCircuit.HasStealth);
		defenceCircuit.SetSlotsSemiTransparent(isMyTurn && opponent.Controller.IsAI && defenceCircuit.HasStealth);

		SetStealthActive(!isVisible);

		SetAugmentVisibility(isVisible);
	}

	public void SetAugmentVisibility(bool augmentVisible)
	{
		if (OnAugmentVisibilityChange != null)
		{
			OnAugmentVisibilityChange(augmentVisible);
		}
	}

	/// <summary>
	/// Own augment stealth works only if the opponent has no anti-stealth augment equipped.
	/// </summary>
	public bool HasAugmentStealth
	{
		get
		{
			bool hasAugmentStealth = robot.augmentManager.HasEquippedAugmentById(AugmentId.AugmentStealth);
			bool oppoentHasAntiStealth = RetrieveOpponent().robot.augmentManager.HasEquippedAugmentById(AugmentId.AntiStealth);
			
			return  hasAugmentStealth && !oppoentHasAntiStealth;
		}
	}

	/// <summary>
	/// Snapshots the scalar totals, each hand card's type name and fuel, and the state of the four
	/// main slots and the boost. Phantom slots are not included.
	/// </summary>
	public BattleRobotStateData RetrieveStateData()
	{
		BattleRobotStateData battleRobotStateData = new BattleRobotStateData();
		battleRobotStateData.cardList = new List<BattleCardStateData>();
		battleRobotStateData.arenaRobotId = robot.arenaRobotId;
		battleRobotStateData.energy = Energy;
		battleRobotStateData.money = Money;
		battleRobotStateData.damageBonusValue = damageBonusValue;
		battleRobotStateData.overkillBonusValue = overkillBonusValue;
		battleRobotStateData.cashTokenCash = cashTokenCash;
		battleRobotStateData.chainBonusValue = chainBonusValue;



		for (int i = 0; i < hand.actionCards.Count; i++)
		{
			RBActionCard card = hand.actionCards[i];
			BattleCardStateData battleCardStateData = new BattleCardStateData();
			battleCardStateData.cardType = card.cardType.ToString();
			battleCardStateData.cardFuel = card.FuelValue;

			battleRobotStateData.cardList.Add(battleCardStateData);
		}

		battleRobotStateData.attackTopSlot = attackCircuit.topSlot.RetrieveStateData();
		battleRobotStateData.attackBottomSlot = attackCircuit.bottomSlot.RetrieveStateData();
		battleRobotStateData.defenceTopSlot = defenceCircuit.topSlot.RetrieveStateData();
		battleRobotStateData.defenceBottomSlot = defenceCircuit.bottomSlot.RetrieveStateData();
		battleRobotStateData.boostSlot = boostSlot.RetrieveStateData();

		return battleRobotStateData;
	}

	/// <summary>
	/// Restores only the scalar fields. Energy and Money go through their setters, so they are
	/// clamped and raise change events. Cards and slot contents are not rebuilt here.
	/// </summary>
	public void InstantiateUserFromStateData(BattleRobotStateData battleRobotStateData)
	{
		Energy = battleRobotStateData.energy;
		Money = battleRobotStateData.money;
		damageBonusValue = battleRobotStateData.damageBonusValue;
		overkillBonusValue = battleRobotStateData.overkillBonusValue;
		cashTokenCash = battleRobotStateData.cashTokenCash;
		chainBonusValue = battleRobotStateData.chainBonusValue;
	}

}
