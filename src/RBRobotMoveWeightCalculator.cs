/*
 * Scores every kind of move an AI robot can make in this card game, returning a float weight per
 * move. Slot and card moves turn the card's fuel into a gain and a wastage (both capped by a slot
 * maximum of 5 and adjusted for harmony between a circuit's two slots). Those two numbers and a
 * FuzzyGameState snapshot of the robot are blended by one of four weighted-average formulas,
 * attack or defence upgrade and offensive or defensive mod. The tuning fields below then scale the
 * result. Combo, lock and several other scores read other moves' weights back from
 * RBPlayStateMoveGenerator, so their result depends on those moves already being weighted.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

/// <summary>
/// Every override returns wastefulMoveWeightWhenHandIsFull instead of 0 when a move achieves
/// nothing but the hand is full. That keeps a useless card play above endTurnWeight.
/// </summary>
public class RBRobotMoveWeightCalculator : MoveWeightCalculator {
	private bool printDebug = false;
	/// <summary>
	/// Lock gain indexed by slot fuel minus one, clamped to 0..4: fuel 0, 1 or 2 gives 0, while
	/// fuel 3, 4 and 5 give 3, 4 and 5. Only slots holding at least 3 fuel are worth locking.
	/// </summary>
	private int[] LockMoveGainValues = new int[]{0,0,3,4,5};
	/// <summary>
	/// Scales hack, glitch and swap scores whenever the move targets the opponent's robot.
	/// </summary>
	private float isModOnOpponentRobotMultiplier = 0.99f;
	private float isLockOnOpponentRobotMultiplier = 0.6f;
	private float isLockedSlotOnMyRobotMultiplier = 0.6f;
	private float isGlitchMultiplier = 0.9f;
	/// <summary>
	/// Scales the threat and vulnerability terms in both defensive formulas; each product is
	/// clamped to 0..1, so raising it cannot push a term past 1.
	/// </summary>
	private float robotDefensiveMultipllier = 1.0f;
	private float comboWeightMultiplier = 0.75f;
	private float comboWeightMultiplierWhenResultNotInHand = 0.85f;
	private float circuitCompletionBonus = 1.2f;
	/// <summary>
	/// Smallest non-zero weight in this class, below the full-hand filler (0.0002) and
	/// cashCardWeight (0.0003).
	/// </summary>
	private float endTurnWeight = 0.0001f;
	private float maxDrawPaidCardWeight = 0.65f;
	private float minDrawPaidCardWeight = 0.4f;
	private float comboForEnergyWeight = 0.0025f;
	private float cashCardWeight =  0.0003f;
	private float damageCardWeight =  0.56f;
	private float damageCardWeightLowPriority =  0.45f;
	private float specialBoostWeight =  0.65f;
	/// <summary>
	/// Filler weight for pointless moves made while the hand is full; it sits between endTurnWeight
	/// and cashCardWeight.
	/// </summary>
	private float wastefulMoveWeightWhenHandIsFull = 0.0002f;

	/// <summary>
	/// Scores putting an upgrade card into one of this robot's attack slots. A filled slot is only
	/// a valid target once its whole circuit is complete; otherwise the move is rejected with 0.
	/// </summary>
	public override float CalculateUpgradeAttackMoveWeight(RBRobot robot, RBCircuitLayoutSlot slot, RBUpgradeCard upgradeCard) 
	{
		if(!slot.IsEmpty && !slot.CircuitOwner.IsComplete)
			return 0.0f;

		int wastage = UpgradeWastage(robot, upgradeCard, slot);
		int gain = UpgradeGain(robot, upgradeCard, slot);

		// No fuel gained: the move is filler at best, and only when the hand is full.
		if(gain <= 0)
			return robot.hand.handFull ? wastefulMoveWeightWhenHandIsFull : 0.0f;
			
		FuzzyGameState fuzzyGameState = new FuzzyGameState(robot);
		FuzzyMoveState fuzzyMoveState = new FuzzyMoveState(gain, wastage);
		float slotIsEmpty = slot.IsEmpty ? 1.0f : 0.0f;

		float score = CalculateAttackUpgradeWeight(fuzzyGameState, fuzzyMoveState, slotIsEmpty);
		
		// The locked-slot penalty and the completion bonus both apply when their conditions hold,
		// so a locked empty last slot scores 0.6 × 1.2 = 0.72 of the base.
		if(slot.isLocked)
			score *= isLockedSlotOnMyRobotMultiplier;
		
		// An empty slot in a circuit with exactly one empty slot means this card completes the
		// circuit.
		if(slot.IsEmpty && slot.CircuitOwner.NumEmptySlots == 1)
			score *= circuitCompletionBonus;

		if(printDebug)
			Debug.Log(robot.Name.ToUpper() + " - UPGRADE ATTACK card value = " + upgradeCard.FuelValue + ", slot fuel = " + slot.FuelValue + ", gain = " + gain + ", wastage = " + wastage + ", slot.isLocked = " + slot.isLocked + ", score = " + score);

		return score;	
	}

	/// <summary>
	/// Each Vector2 pairs a term (x) with its weight (y); the weights here total 1.0. Low enemy
	/// threat, high enemy vulnerability, low own vulnerability and threat, high gain, low wastage
	/// and an empty slot all raise the score.
	/// </summary>
	private float CalculateAttackUpgradeWeight(FuzzyGameState gameState, FuzzyMoveState moveState, float slotIsEmpty = 0.0f)
	{		
		float score = MathX.WeightedAverage(new List<Vector2>(){
			new Vector2(1.0f - gameState.enemyAttackThreat, 0.1f),
			new Vector2(gameState.enemyAttackVulnerability, 0.2f),
			new Vector2(1.0f - gameState.ourAttackVulnerability,0.1f),
			new Vector2(1.0f - gameState.ourAttackThreat,0.2f),
			new Vector2(moveState.moveGain,0.15f),
			new Vector2(moveState.moveLowWastage,0.15f),
			new Vector2(slotIsEmpty, 0.1f),
		});
		return score;
	}

	/// <summary>
	/// Mod formula used for hack, glitch, lock and swap moves that help our attack or hurt the
	/// enemy's defence. The constant 0 term with weight 0.2 always dilutes the result, so a mod
	/// move scores below the same inputs used for upgrades.
	/// </summary>
	private float CalculateOffensiveModWeight(FuzzyGameState gameState, FuzzyMoveState moveState, float slotIsEmpty = 0.0f)
	{		
		float score = MathX.WeightedAverage(new List<Vector2>(){
			new Vector2(1.0f - gameState.enemyAttackThreat, 0.2f),
			new Vector2(1.0f - gameState.ourAttackVulnerability,0.2f),
			new Vector2(moveState.moveGain,0.2f),
			new Vector2(moveState.moveLowWastage,0.2f),
			new Vector2(0.0f, 0.2f),
		});
		return score;
	}

	/// <summary>
	/// Mirror of the attack formula: high enemy threat, our own vulnerability and our threat push
	/// the score up, as does a vulnerable enemy being inverted here.
	/// </summary>
	private float CalculateDefenceUpgradeWeight(FuzzyGameState gameState, FuzzyMoveState moveState, float slotIsEmpty = 0.0f)
	{		
		float score = MathX.WeightedAverage(new List<Vector2>(){
			new Vector2(Mathf.Clamp(gameState.enemyAttackThreat * robotDefensiveMultipllier, 0.0f, 1.0f), 0.2f ),
			new Vector2(1.0f - gameState.enemyAttackVulnerability, 0.1f),
			new Vector2(Mathf.Clamp(gameState.ourAttackVulnerability * robotDefensiveMultipllier, 0.0f,1.0f),0.2f),
			new Vector2(gameState.ourAttackThreat,0.1f),
			new Vector2(moveState.moveGain,0.15f),
			new Vector2(moveState.moveLowWastage,0.15f),
			new Vector2(slotIsEmpty, 0.1f),
		});
		return score;
	}	

	/// <summary>
	/// Defensive counterpart of the offensive mod formula; its weights total 0.92 and again include
	/// a constant 0 term that lowers the score.
	/// </summary>
	private float CalculateDefensiveModWeight(FuzzyGameState gameState, FuzzyMoveState moveState, float slotIsEmpty = 0.0f)
	{			
		float score = MathX.WeightedAverage(new List<Vector2>(){
			new Vector2(Mathf.Clamp(gameState.enemyAttackThreat * robotDefensiveMultipllier, 0.0f, 1.0f), 0.2f ),
			new Vector2(Mathf.Clamp(gameState.ourAttackVulnerability * robotDefensiveMultipllier, 0.0f,1.0f),0.2f),
			new Vector2(moveState.moveGain,0.2f),
			new Vector2(moveState.moveLowWastage,0.2f),
			new Vector2(0.0f, 0.12f),
		});
		return score;
	}


	/// <summary>
	/// Logs each input of the attack upgrade formula; the INV labels mark values logged as one
	/// minus the raw value, matching the inverted terms in CalculateAttackUpgradeWeight.
	/// </summary>
	private void PrintUpgradeAttackMove(FuzzyGameState gameState, FuzzyMoveState moveState, float slotIsEmpty, float score)
	{
		Debug.Log("-------ATTACK UPGRADE CALC------------------------");
		Debug.Log("enemyAttackThreat INV: " + (1.0f - gameState.enemyAttackThreat));
		Debug.Log("enemyAttackVulnerability: " + gameState.enemyAttackVulnerability );			
		Debug.Log("ourAttackVulnerability INV: " + (1.0f - gameState.ourAttackVulnerability));
		Debug.Log("ourAttackThreat INV: " + (1.0f - gameState.ourAttackThreat));
		Debug.Log("moveHighGain: " + moveState.moveHighGain);
		Debug.Log("moveGain: " + moveState.moveGain);
		Debug.Log("moveLowWastage: " + moveState.moveLowWastage);
		Debug.Log("slotIsEmpty: " + slotIsEmpty);
		Debug.Log("SCORE: " + score);
		Debug.Log("-------------------------------");
	}

	/// <summary>
	/// Logs the defence-side inputs, printing threat and vulnerability raw rather than inverted.
	/// </summary>
	private void PrintUpgradeDefenceMove(FuzzyGameState gameState, FuzzyMoveState moveState, float slotIsEmpty, float score)
	{
		Debug.Log("enemyAttackThreat: " + gameState.enemyAttackThreat);
		Debug.Log("ourAttackVulnerability: " + gameState.ourAttackVulnerability);
		Debug.Log("moveHighGain: " + moveState.moveHighGain);
		Debug.Log("moveGain: " + moveState.moveGain);
		Debug.Log("moveLowWastage: " + moveState.moveLowWastage);
		Debug.Log("slotIsEmpty: " + slotIsEmpty);
		Debug.Log("SCORE: " + score);
		Debug.Log("-------------------------------");
		
	}
		

	/// <summary>
	/// Same gating, gain/wastage, lock penalty and completion bonus as the attack version, but
	/// scored with the defence formula.
	/// </summary>
	public override float CalculateUpgradeDefenceMoveWeight(RBRobot robot, RBCircuitLayoutSlot slot, RBUpgradeCard upgradeCard)
	{	
		if(!slot.IsEmpty && !slot.CircuitOwner.IsComplete)
			return 0.0f;

		int wastage = UpgradeWastage(robot, upgradeCard, slot);
		int gain = UpgradeGain(robot, upgradeCard, slot);

		if(gain <= 0)
			return robot.hand.handFull ? wastefulMoveWeightWhenHandIsFull : 0.0f;

		FuzzyGameState fuzzyGameState = new FuzzyGameState(robot);
		FuzzyMoveState fuzzyMoveState = new FuzzyMoveState(gain, wastage);

		float slotIsEmpty = slot.IsEmpty ? 1.0f : 0.0f;

		float score = CalculateDefenceUpgradeWeight(fuzzyGameState, fuzzyMoveState, slotIsEmpty);
			
		if(slot.isLocked)
			score *= isLockedSlotOnMyRobotMultiplier;

		if(slot.IsEmpty && slot.CircuitOwner.NumEmptySlots == 1)
			score *= circuitCompletionBonus;

		if(printDebug)
			Debug.Log(robot.Name.ToUpper() + " - UPGRADE DEFENCE card value = " + upgradeCard.FuelValue + ", slot fuel = " + slot.FuelValue + ", gain = " + gain + ", wastage = " + wastage + ", isLocked = " + slot.isLocked + ", score = " + score);

		return score;	
	}

	/// <summary>
	/// Fuel actually added: the card's fuel clamped to the room left below 5. A slot at 3 with a
	/// card of 4 gives 2. If creating harmony is worth more, that value replaces it.
	/// </summary>
	private int UpgradeGain(RBRobot robot, RBUpgradeCard upgradeCard, RBCircuitLayoutSlot targetSlot)
	{
		int availableSlotFuel = 5 - targetSlot.FuelValue;
		int effectiveCardFuel = Mathf.Clamp(upgradeCard.FuelValue, 0, availableSlotFuel);

		// Passes the clamped fuel, not the raw card value, so harmony is tested against the slot's
		// real resulting fuel.
		int harmonyFuelDifference = CalculateCreateHarmonyFuelDifference(robot, targetSlot, effectiveCardFuel);
		
		if(harmonyFuelDifference > effectiveCardFuel)
			effectiveCardFuel = harmonyFuelDifference;

		return effectiveCardFuel;
	}

	/// <summary>
	/// Wastage is the card fuel that overflows the slot, or the harmony fuel lost by changing the
	/// slot, whichever is larger.
	/// </summary>
	private int UpgradeWastage(RBRobot robot, RBUpgradeCard upgradeCard, RBCircuitLayoutSlot targetSlot)
	{		
		int availableSlotFuel = 5 - targetSlot.FuelValue;
		int effectiveCardFuel = Mathf.Clamp(upgradeCard.FuelValue, 0, availableSlotFuel);

		int harmonyFuelDifference = CalculateBreakHarmonyFuelDifference(robot, targetSlot, effectiveCardFuel);
		// Slot at 3 with a card of 4: effective fuel 2, so 4 − 2 = 2 fuel is wasted.
		int wasetage = upgradeCard.FuelValue - effectiveCardFuel;
		
		if(harmonyFuelDifference > wasetage)
			wasetage = harmonyFuelDifference;

		return wasetage;
	}
		

	/// <summary>
	/// Scores a hack card on a slot of either robot. isOwn picks whose slot it is, and isAttackSlot
	/// the slot's role; together they choose the offensive or defensive mod formula.
	/// </summary>
	public override float CalculateHackCardMoveWeight(RBRobot robot, RBCircuitLayoutSlot slot, RBHackCard hackCard, bool isOwn, bool isAttackSlot) 
	{
		int gain = HackGain(robot, hackCard, slot, isOwn);
		int wasteage = HackWastage(robot, hackCard, slot, isOwn);

		if(gain <= 0)
			return robot.hand.handFull ? wastefulMoveWeightWhenHandIsFull : 0.0f;
		else if(slot.isLocked && isOwn)
			return 0.0f;
		else if(slot.isLocked && !isOwn && CanAISeeLock(robot, slot)) 
		{
			// A visible lock on the enemy slot makes the hack useless, so it is still scored but
			// as zero gain with the whole card wasted.
			gain = 0;
			wasteage = hackCard.FuelValue;
		}
				
		FuzzyGameState fuzzyGameState = new FuzzyGameState(robot);
		FuzzyMoveState fuzzyMoveState = new FuzzyMoveState(gain, wasteage);
		float slotIsEmpty = 0.0f;
			
		float score = 0f;
			
		// Our attack slot or the enemy's defence slot is an offensive use; our defence slot or the
		// enemy's attack slot is defensive.
		if((isAttackSlot && isOwn)||(!isAttackSlot && !isOwn))
		{
			score = CalculateOffensiveModWeight(fuzzyGameState, fuzzyMoveState, slotIsEmpty);

			if(!isOwn)
				score *= isModOnOpponentRobotMultiplier;
		}
		else
		{
			score = CalculateDefensiveModWeight(fuzzyGameState, fuzzyMoveState, slotIsEmpty);

			if(!isOwn)
				score *= isModOnOpponentRobotMultiplier;
		}
		
		if(printDebug)
			Debug.Log(robot.Name.ToUpper() + " - HACK card value = " + hackCard.FuelValue + ", slot fuel = " + slot.FuelValue + ", isOwn = " + isOwn + ", isAttackSlot = " + isAttackSlot + ", gain = " + gain + ", wastage = " + wasteage + ", isLocked: " + slot.isLocked + ", score = " + score);
			
		return score;	
	}

	/// <summary>
	/// On our own slot a hack adds fuel like an upgrade; on the opponent's it removes up to the
	/// fuel we can see there (OpponentStealthFuelValue). Any harmony value larger than the plain
	/// fuel replaces it.
	/// </summary>
	private int HackGain(RBRobot robot, RBHackCard hackCard, RBCircuitLayoutSlot slot, bool isOwn)
	{
		int peformedFuelValue;

		if(isOwn)
		{
			int availableSlotFuel = 5 - slot.FuelValue;
			int effectiveCardFuel = Mathf.Clamp(hackCard.FuelValue, 0, availableSlotFuel);
			int harmonyFuelDifference = CalculateCreateHarmonyFuelDifference(robot, slot, effectiveCardFuel);

			peformedFuelValue = effectiveCardFuel;

			if(harmonyFuelDifference > peformedFuelValue)
				peformedFuelValue = harmonyFuelDifference;
		}
		else
		{
			// Removal is capped by the visible opponent fuel; the harmony helper is called with
			// the negated amount and its sign flipped back.
			int effectiveCardFuel = Mathf.Clamp(hackCard.FuelValue, 0, slot.OpponentStealthFuelValue);
			int harmonyFuelDifference = -CalculateBreakHarmonyFuelDifference(robot, slot, -effectiveCardFuel);

			peformedFuelValue = effectiveCardFuel;

			if(harmonyFuelDifference > peformedFuelValue)
				peformedFuelValue = harmonyFuelDifference;
		}
		return peformedFuelValue;
	}

	/// <summary>
	/// Mirrors HackGain: overflow on our own slot, or the card fuel beyond the visible opponent
	/// fuel, unless a harmony change is larger.
	/// </summary>
	private int HackWastage(RBRobot robot, RBHackCard hackCard, RBCircuitLayoutSlot slot, bool isOwn)
	{
		int wastedFuelValue;

		if(isOwn)
		{
			int availableSlotFuel = 5 - slot.FuelValue;
			int effectiveCardFuel = Mathf.Clamp(hackCard.FuelValue, 0, availableSlotFuel);
			int harmonyFuelDifference = CalculateBreakHarmonyFuelDifference(robot, slot, effectiveCardFuel);

			wastedFuelValue = hackCard.FuelValue - effectiveCardFuel;

			if(harmonyFuelDifference > wastedFuelValue)
				wastedFuelValue = harmonyFuelDifference;
		}
		else
		{
			int effectiveCardFuel = Mathf.Clamp(hackCard.FuelValue, 0, slot.OpponentStealthFuelValue);
			int harmonyFuelDifference = -CalculateCreateHarmonyFuelDifference(robot, slot, -effectiveCardFuel);

			wastedFuelValue = hackCard.FuelValue - effectiveCardFuel;

			if(harmonyFuelDifference > wastedFuelValue)
				wastedFuelValue = harmonyFuelDifference;
		}

		return wastedFuelValue;
	}


	/// <summary>
	/// Harmony payoff for adding fuel: when our harmony augment covers this circuit, the enemy has
	/// no Disharmony augment, and the new fuel equals the filled partner slot, it returns twice the
	/// partner's fuel. For example, slot 2 plus 1 against a partner at 3 returns 6. Zero or
	/// negative additions return 0.
	/// </summary>
	private int CalculateCreateHarmonyFuelDifference(RBRobot robot, RBCircuitLayoutSlot slot, int addedFuel)
	{
		if(addedFuel <= 0)
			return 0;

		RBRobot enemy = robot.RetrieveOpponent();
		RBCircuitLayout circuitLayout = slot.CircuitOwner;
		RBCircuitLayoutSlot otherSlot = circuitLayout.RetrieveOtherSlot(slot);

		AugmentModel harmonyAugment = robot.robot.augmentManager.CheckForHarmony(circuitLayout);
		bool hasDisharmony = enemy.robot.augmentManager.HasEquippedAugmentById(AugmentId.Disharmony);


		// All four conditions must hold; matching an empty partner slot never counts.
		if(harmonyAugment != null && !hasDisharmony && !otherSlot.IsEmpty && slot.FuelValue + addedFuel == otherSlot.FuelValue)
			return otherSlot.FuelValue * 2;

		return 0;
	}


	/// <summary>
	/// Fuel given up when adding fuel to a circuit already in harmony: HarmonyFuelValue minus the
	/// two slots' combined fuel after the addition. It is skipped, returning 0, when the enemy is
	/// stealthed and we are not, since the harmony state is then not treated as visible.
	/// </summary>
	private int CalculateBreakHarmonyFuelDifference(RBRobot robot, RBCircuitLayoutSlot slot, int addedFuel)
	{

		if(addedFuel <= 0)
			return 0;

		RBRobot enemy = robot.RetrieveOpponent();

		bool isEnemyStealthed = enemy.robot.augmentManager.HasEquippedAugmentByCategory(AugmentId.AugmentStealth);
		bool isOurStealthed = robot.robot.augmentManager.HasEquippedAugmentByCategory(AugmentId.AugmentStealth);

		// Stealth only hides the enemy when we lack stealth ourselves; two stealthed robots cancel
		// out.
		bool isStealthed = isEnemyStealthed && !isOurStealthed;

		int harmonyFuelValue = 0;

		RBCircuitLayout circuitLayout = slot.CircuitOwner;

		if(!isStealthed && circuitLayout.inHarmony)
		{
			RBCircuitLayoutSlot otherSlot = circuitLayout.RetrieveOtherSlot(slot);
			int slotsFuel = slot.FuelValue + otherSlot.FuelValue + addedFuel;
			harmonyFuelValue =  circuitLayout.HarmonyFuelValue - slotsFuel;
		}

		return harmonyFuelValue;
	}


	/// <summary>
	/// Scores a glitch card. The gain is the fuel it can change on the slot: the room left below 5
	/// on our own slot, or the visible fuel on the opponent's.
	/// </summary>
	public override float CalculateGlitchCardMoveWeight(RBRobot robot, RBCircuitLayoutSlot slot, RBGlitchCard glitchCard, bool isOwn, bool isAttackSlot) 
	{
		int gain;

		if(isOwn)
			gain = 5 - slot.FuelValue;
		else
			gain = slot.OpponentStealthFuelValue;


		if(gain <= 0)
			return robot.hand.handFull ? wastefulMoveWeightWhenHandIsFull : 0.0f;

		// Wastage is the rest of the 5-point range. Our slot at 2 gives gain 3 and wastage 2.
		int wasteage = 5 - gain;

		
		// A locked own slot cannot be glitched; a visible lock on the enemy slot turns the move
		// into zero gain with the card's fuel wasted.
		if(slot.isLocked && isOwn)
			return 0.0f;
		else if(slot.isLocked && !isOwn && CanAISeeLock(robot, slot)) 
		{
			gain = 0;
			wasteage = glitchCard.FuelValue;
		}
		
		FuzzyGameState fuzzyGameState = new FuzzyGameState(robot);
		FuzzyMoveState fuzzyMoveState = new FuzzyMoveState(gain, wasteage);
		float slotIsEmpty = 0.0f;
		float score = 0f;
		
		if((isAttackSlot && isOwn)||(!isAttackSlot && !isOwn))
		{
			score = CalculateOffensiveModWeight(fuzzyGameState, fuzzyMoveState, slotIsEmpty);

			if(!isOwn)
				score *= isModOnOpponentRobotMultiplier;
		}
		else
		{
			score = CalculateDefensiveModWeight(fuzzyGameState, fuzzyMoveState, slotIsEmpty);

			if(!isOwn)
				score *= isModOnOpponentRobotMultiplier;
		}

		if(printDebug)
			Debug.Log(robot.Name.ToUpper() + " - GLITCH card value = " + glitchCard.FuelValue + ", slot fuel = " + slot.FuelValue + ", isOwn = " + isOwn + ", isAttackSlot = " + isAttackSlot + ", gain = " + gain + ", wastage = " + wasteage + ", isLocked: " + slot.isLocked + ", score = " + score);
		
		// All glitch scores are scaled by isGlitchMultiplier (0.9) after logging, so the logged
		// score is the unscaled value.
		return score * isGlitchMultiplier;
	}


	/// <summary>
	/// Scores a lock card. On the opponent's robot the slot fuel is taken as 5 minus the fuel we
	/// can see there, so an opponent slot showing 1 counts as 4 and gains 4.
	/// </summary>
	public  override float CalculateLockCardMoveWeight(RBRobot robot, RBCircuitLayoutSlot slot, RBLockCard lockCard, bool isOwn, bool isAttackSlot) 
	{
		int currentSlotFuel = slot.FuelValue;

		if(!isOwn)
			currentSlotFuel = 5 - slot.OpponentStealthFuelValue;

		// Table lookup: fuel 3 gives LockMoveGainValues[2] = 3; fuel 0 clamps to index 0 and gives
		// 0.
		int idealGain = LockMoveGainValues[Mathf.Clamp( currentSlotFuel - 1, 0, LockMoveGainValues.Length-1)];
		int wasteage = 5 - currentSlotFuel;

		// A fuel of 0 fails both tests; the wasteage test is already covered by idealGain being 0.
		if(idealGain <= 0 || wasteage >= 5 )
		{
			return robot.hand.handFull ? wastefulMoveWeightWhenHandIsFull : 0.0f;
		}

		if(isOwn && slot.isLocked)
			return 0f;
		// An enemy slot unlocked this turn, or one whose best hack, glitch or swap move is weak,
		// is not worth targeting.
		if(!isOwn && slot.hasBeenUnlockedThisTurn)
			return 0f;

		if(!isOwn && !ShouldUnlockSlot(robot, slot))
		{
			return 0f;
		}

		FuzzyGameState fuzzyGameState = new FuzzyGameState(robot);
		FuzzyMoveState fuzzyMoveState = new FuzzyMoveState(idealGain, wasteage);
		float slotIsEmpty = 0.0f;
	
		float score = 0f;

		if((isAttackSlot && isOwn)||(!isAttackSlot && !isOwn))
		{
			score = CalculateOffensiveModWeight(fuzzyGameState, fuzzyMoveState, slotIsEmpty);


			if(!isOwn)
				score *= isLockOnOpponentRobotMultiplier;
		}
		else
		{
			score = CalculateDefensiveModWeight(fuzzyGameState, fuzzyMoveState, slotIsEmpty);
	
			if(!isOwn)
				score *= isLockOnOpponentRobotMultiplier;
		}

		if(printDebug)
			Debug.Log(robot.Name.ToUpper() + " - LOCK card  slot fuel = " + slot.FuelValue + ", isOwn = " + isOwn + ", isAttackSlot = " + isAttackSlot  + ", gain = " + idealGain + ", wastage = " + wasteage + ", isLocked = " + slot.isLocked + ", score = " + score);
		
		return score;	
		
	}

	/// <summary>
	/// True when any hack, glitch or swap move the generator lists for this slot already weighs
	/// over 0.5. Those moves must have been weighted before this is called.
	/// </summary>
	private bool ShouldUnlockSlot(RBRobot robot, RBCircuitLayoutSlot slot)
	{
		List<RBMove> hackMoves = new List<RBMove>();
		hackMoves.AddRange(RBPlayStateMoveGenerator.RetrieveHackMoveListBySlot(robot.Controller, slot));
		hackMoves.AddRange(RBPlayStateMoveGenerator.RetrieveGlitchMoveListBySlot(robot.Controller, slot));
		hackMoves.AddRange(RBPlayStateMoveGenerator.RetrieveSwapMoveListBySlot(robot.Controller, slot));

		float maxMoveWeight = 0f;
		foreach(RBMove move in hackMoves)
		{
			if(move.weight > maxMoveWeight)
				maxMoveWeight = move.weight;
		}

		// An empty move list leaves the maximum at 0, giving false.
		return maxMoveWeight > 0.5f;

	}


	/// <summary>
	/// Scores a swap card. Only fromSlot's type is used to look up the matching slot on each robot;
	/// toSlot appears only in the debug log. The gain and wastage count both the fuel we get and
	/// the fuel the opponent loses.
	/// </summary>
	public override float CalculateSwapCardMoveWeight(RBRobot robot, RBCircuitLayoutSlot fromSlot, RBCircuitLayoutSlot toSlot, RBSwapCard swapCard, bool isAttackSlot) 
	{

		RBCircuitLayoutSlot ownerSlot;
		RBCircuitLayoutSlot opponentSlot;
		RBRobot opponent = robot.RetrieveOpponent();
		
		// Both slots share fromSlot's type, so the swap always pairs like with like.
		ownerSlot = robot.RetrieveCircuitSlot(fromSlot.type);
		opponentSlot = opponent.RetrieveCircuitSlot(fromSlot.type);
		
		// isAttackSlot selects the defensive formula and otherwise the offensive one, opposite to
		// the hack and glitch mapping; both are scaled by isModOnOpponentRobotMultiplier.
		int gain = SwapGain(robot, opponent, ownerSlot, opponentSlot);
		int wasteage = SwapWastage(robot, opponent, ownerSlot, opponentSlot);			
		
		if(gain <= 0) {
			return robot.hand.handFull ? wastefulMoveWeightWhenHandIsFull : 0.0f;
		}
		if(ownerSlot.isLocked)
			return 0f;
		
		FuzzyGameState fuzzyGameState = new FuzzyGameState(robot);
		FuzzyMoveState fuzzyMoveState = new FuzzyMoveState(gain, wasteage);
		float slotIsEmpty = 0.0f;

		float score = 0f;
		
		if(isAttackSlot)
		{
			score = CalculateDefensiveModWeight(fuzzyGameState, fuzzyMoveState, slotIsEmpty) * isModOnOpponentRobotMultiplier;
		}
		else 
		{
			score = CalculateOffensiveModWeight(fuzzyGameState, fuzzyMoveState, slotIsEmpty) * isModOnOpponentRobotMultiplier;
		}

		if(printDebug)
			Debug.Log(robot.Name.ToUpper() + " - SWAP fromSlot fuel = " + fromSlot.FuelValue  + "toSlot fuel = " + toSlot.FuelValue + ", isAttackSlot = " + isAttackSlot + ", gain = " + gain + ", wastage = " + wasteage  + ", fromSlot isLocked: " + fromSlot.isLocked+ ", toSlot isLocked: " + toSlot.isLocked+ ", score = " + score);								
		
		return score;
	}

	/// <summary>
	/// Gain counted twice over: what our slot gains plus what the opponent's slot loses. Our 1
	/// against their visible 4 gives 3 + 3 = 6 before harmony, and equal fuel gives 0.
	/// </summary>
	private int SwapGain(RBRobot robot, RBRobot opponent, RBCircuitLayoutSlot ownerSlot, RBCircuitLayoutSlot opponentSlot)
	{
		if(opponentSlot.OpponentStealthFuelValue == ownerSlot.FuelValue)
			return 0;
	
		int addedFuel1 = opponentSlot.OpponentStealthFuelValue - ownerSlot.FuelValue;
		int harmonyFuelDifference1 = CalculateCreateHarmonyFuelDifference(robot, ownerSlot, addedFuel1);
		// Mathf.Clamp(x, 0, x) yields x when positive and 0 when negative, so a losing swap
		// contributes no gain.
		int effectiveCardFuel1 = Mathf.Clamp(addedFuel1, 0, addedFuel1);

		if(harmonyFuelDifference1 > effectiveCardFuel1)
			effectiveCardFuel1 = harmonyFuelDifference1;



		int addedFuel2 = opponentSlot.OpponentStealthFuelValue - ownerSlot.FuelValue;
		// Negating a positive difference makes the break-harmony helper return 0, since it ignores
		// additions of 0 or less.
		int harmonyFuelDifference2 = CalculateBreakHarmonyFuelDifference(robot, opponentSlot, -addedFuel2);
		int effectiveCardFuel2 = Mathf.Clamp(addedFuel2, 0, addedFuel2);

		if(harmonyFuelDifference2 > effectiveCardFuel2)
			effectiveCardFuel2 = harmonyFuelDifference2;

		return effectiveCardFuel1 + effectiveCardFuel2;
	}


	/// <summary>
	/// Mirror of SwapGain for losing swaps. Our 4 against their visible 1 gives −3 per side, so 3 +
	/// 3 = 6 wasted, while SwapGain then returns 0 and the move is rejected.
	/// </summary>
	private int SwapWastage(RBRobot robot, RBRobot opponent, RBCircuitLayoutSlot ownerSlot, RBCircuitLayoutSlot opponentSlot)
	{
		int addedFuel1 = opponentSlot.OpponentStealthFuelValue - ownerSlot.FuelValue;
		int harmonyFuelDifference1 = CalculateBreakHarmonyFuelDifference(robot, ownerSlot, addedFuel1);
		// Clamp(−x, 0, −x) keeps only the loss part: 3 when the difference is −3, 0 when it is
		// positive.
		int wastedFuelValue1 =  Mathf.Clamp(-addedFuel1, 0, -addedFuel1);
		
		if(harmonyFuelDifference1 > wastedFuelValue1)
			wastedFuelValue1 = harmonyFuelDifference1;
		
		int addedFuel2 = opponentSlot.OpponentStealthFuelValue - ownerSlot.FuelValue;
		int harmonyFuelDifference2 = CalculateCreateHarmonyFuelDifference(robot, opponentSlot, -addedFuel2);
		int wastedFuelValue2 = Mathf.Clamp(-addedFuel2, 0, -addedFuel2);
		
		if(harmonyFuelDifference2 > wastedFuelValue2)
			wastedFuelValue2 = harmonyFuelDifference2;

		return wastedFuelValue1 + wastedFuelValue2;
	}


	/// <summary>
	/// Uber hack and uber glitch share one scorer; the glitch version is then scaled by 0.9.
	/// </summary>
	public override float CalculateUberHackCardMoveWeight(RBRobot robot, RBRobot targetRobot, RBUberHackCard uberHackCard)
	{
		return CalculateUberHackOrUberGlitchMoveWeight(robot, targetRobot);
	}
		
	public override float CalculateUberGlitchCardMoveWeight(RBRobot robot, RBRobot targetRobot, RBUberGlitchCard uberGlitchCard)
	{
		return CalculateUberHackOrUberGlitchMoveWeight(robot, targetRobot) *  isGlitchMultiplier;
	}

	/// <summary>
	/// Worth using only when both robots have enough filled slots and the enemy's average slot
	/// value beats ours. The score averages that fill measure with the value gap.
	/// </summary>
	public override float CalculateUberSwapCardMoveWeight(RBRobot robot, RBRobot targetRobot, RBUberSwapCard uberSwapCard)
	{
		RBRobot enemy = robot.RetrieveOpponent();

		float ourFilledSlots = robot.ProportionFilledSlots;
		float enemyFilledSlots = enemy.ProportionFilledSlots;
		// Fuzzy AND of the two fill proportions, so both robots need filled slots for a high
		// value.
		float filledSlots = FuzzyMath.AND(ourFilledSlots, enemyFilledSlots);

		float ourAvSlotValue = robot.AverageFilledSlotValueNormalised;
		float enemyAvSlotValue = enemy.AverageFilledSlotValueNormalised;

		float slotValueDifferential = enemyAvSlotValue - ourAvSlotValue;

		float score = 0f;

		// At most a quarter of the slots filled, or no value advantage for the enemy, makes the
		// move filler.
		if(filledSlots <= 0.25 || slotValueDifferential <= 0.0f)
		{
			return robot.hand.handFull ? wastefulMoveWeightWhenHandIsFull : 0.0f;
		}
		else
		{
			score = MathX.WeightedAverage(new List<Vector2>(){
				new Vector2(filledSlots, 0.5f),
				new Vector2(slotValueDifferential, 0.5f),
			});
		}

		if(printDebug)
			Debug.Log(robot.Name.ToUpper() + " - UBERSWAP ourFilledSlots = " + ourFilledSlots + ", enemyFilledSlots = " + enemyFilledSlots + ", filledSlots = " + filledSlots + ", ourAvSlotValue = " + ourAvSlotValue + ", enemyAvSlotValue = " + enemyAvSlotValue + ", slotValueDifferential = " + slotValueDifferential + ", score = " + score);

		return score;
	}

	/// <summary>
	/// Targets a robot whose slots are both well filled (over 25 %) and valuable (average over
	/// 0.4). The penalty applies when that robot is the opponent.
	/// </summary>
	public override float CalculateUberLockCardMoveWeight(RBRobot robot, RBRobot targetRobot, RBUberLockCard uberLockCard)
	{
		float filledSlots = targetRobot.ProportionFilledSlots;

		float avSlotValue = targetRobot.AverageFilledSlotValueNormalised;

		if(filledSlots <= 0.25f || avSlotValue <= 0.4)
		{
			return robot.hand.handFull ? wastefulMoveWeightWhenHandIsFull : 0.0f;
		}

		float score = MathX.WeightedAverage(new List<Vector2>(){
			new Vector2(filledSlots, 0.5f),
			new Vector2(avSlotValue, 0.5f),
		});

		if(robot != targetRobot)
		{
			score *= isLockOnOpponentRobotMultiplier;
		}

		return score;
	}

	/// <summary>
	/// On our own robot a high fill with low average value scores well, as there is more room to
	/// raise it; on the opponent a high fill with high value scores well.
	/// </summary>
	private float CalculateUberHackOrUberGlitchMoveWeight(RBRobot robot, RBRobot targetRobot)
	{
		float filledSlots = targetRobot.ProportionFilledSlots;
		float avSlotValue = targetRobot.AverageFilledSlotValueNormalised;

		float score = 0f;

		if(filledSlots <= 0.25)
		{
			return robot.hand.handFull ? wastefulMoveWeightWhenHandIsFull : 0.0f;
		}
		else if(robot == targetRobot)
		{
			score = MathX.WeightedAverage(new List<Vector2>(){
				new Vector2(filledSlots, 0.5f),
				new Vector2(1.0f - avSlotValue, 0.5f),
			});
		}
		else
		{		
			score = MathX.WeightedAverage(new List<Vector2>(){
				new Vector2(filledSlots, 0.5f),
				new Vector2(avSlotValue, 0.5f),
			});
		}
		return score;
	}
	
	/// <summary>
	/// Tiny base weight scaled by the personality's greed and clamped to 0..1, so even a very
	/// greedy robot ranks cash low unless greedy is large.
	/// </summary>
	public override float calculateCashCardMoveWeight(RBRobot robot, RBCashCard cashCard)
	{
		float score = cashCardWeight;
		score = Mathf.Clamp01(score * robot.robot.robotPersonalityData.greedy);
		return score;
	}

	/// <summary>
	/// Full weight whenever the energy fits without exceeding the maximum. With Energy 3 and
	/// MaxEnergy 5, a card of 2 scores 1, while a card of 3 scores 0 with no full-hand filler.
	/// </summary>
	public override float CalculateEnergyCardMoveWeight(RBRobot robot, RBEnergyCard energyCard)
	{
		if(energyCard.energyValue + robot.Energy <= robot.MaxEnergy)
		{
			if(printDebug)
				Debug.Log(robot.Name.ToUpper() + " - ENERGY CARD value " + energyCard.FuelValue + ", score = 1");

			return 1f;
		}
		return 0f;
	}


	/// <summary>
	/// Scores combining two cards into one. The best existing move for the combined card must be at
	/// least as good as the best move for either source card. The weight is then lowered by the
	/// fuel or value lost in combining and scaled by a multiplier.
	/// </summary>
	public override float calculateActionComboMoveWeight(RBRobot robot, RBCard fromCard, RBCard toCard)
	{
		int actionCost;
		int otherExtraCost;

		// Both cards are cast to RBActionCard, so a card of another type throws
		// InvalidCastException here.
		RBActionCard comboCard = RBComboManager.RetrieveComboActionCard(robot.robot, (RBActionCard)fromCard, (RBActionCard)toCard, out actionCost, out otherExtraCost);

		if(printDebug)
			Debug.Log(robot.Name.ToUpper() + " ***** START COMBO CALC **** ");

		int valueSum = 0;
		int comboCardValue = 0;


		// The branches are checked in order. A pair matching none of them leaves valueSum and
		// comboCardValue at 0, giving no differential.
		if(fromCard.IsEnergyCard() && toCard.IsEnergyCard())
		{
			RBEnergyCard fromEnergyCard = (RBEnergyCard)fromCard;
			RBEnergyCard toEnergyCard = (RBEnergyCard)toCard;
			RBEnergyCard comboEnergyCard = (RBEnergyCard)comboCard;

			valueSum = fromEnergyCard.energyValue + toEnergyCard.energyValue;
			comboCardValue = comboEnergyCard.energyValue;
		}
		else if(fromCard.IsDamageCard() && toCard.IsDamageCard())
		{
			RBDamageCard fromDamageCard = (RBDamageCard)fromCard;
			RBDamageCard toDamageCard = (RBDamageCard)toCard;
			RBDamageCard comboDamageCard = (RBDamageCard)comboCard;

			valueSum = fromDamageCard.damageValue + toDamageCard.damageValue;
			comboCardValue = comboDamageCard.damageValue;
		}
		else if(fromCard.IsUpgradeEitherCard() && toCard.IsUpgradeEitherCard())
		{
			// Two upgrade-either cards are valued against the combined card read as an energy
			// card, with its energyValue scaled by 1.5 and rounded.
			valueSum = fromCard.Value + toCard.Value;
			RBEnergyCard comboEnergyCard = (RBEnergyCard)comboCard;
			comboCardValue = Mathf.RoundToInt(comboEnergyCard.energyValue * 1.5f);
		}
		else if((fromCard.IsModCard() && toCard.IsModCard()) || (fromCard.IsUpgradeCard() && toCard.IsUpgradeCard() ))
		{
			valueSum = fromCard.Value + toCard.Value;
			comboCardValue = comboCard.Value;
		}

		// Value lost by combining, floored at 0, then normalised over 0..7; a combo that keeps or
		// raises total value loses nothing.
		int cardDifferential = Mathf.Clamp(valueSum - comboCardValue, 0, int.MaxValue);
		float normalisedCardDiffential = MathX.Normalize(0f, 7f, cardDifferential);
		IComparer<RBMove> scoreDesc = new RBPlayStateMoveGenerator.OrderMovesByWeight();

		List<RBMove> comboCardsMoves = RBPlayStateMoveGenerator.RetrieveMoveListByCard(robot.Controller, comboCard);
		comboCardsMoves.Sort(scoreDesc);

		float comboCardMoveWeight = 0.0f;
		if(comboCardsMoves.Count > 0)
			comboCardMoveWeight = comboCardsMoves.First<RBMove>().weight;

		List<RBMove> fromCardMoves = RBPlayStateMoveGenerator.RetrieveMoveListByCard(robot.Controller, fromCard);
		fromCardMoves.Sort(scoreDesc);

		float fromCardMoveWeight = 0.0f;
		if(fromCardMoves.Count > 0)
			fromCardMoveWeight = fromCardMoves.First<RBMove>().weight;
		

		List<RBMove> toCardMoves = RBPlayStateMoveGenerator.RetrieveMoveListByCard(robot.Controller, toCard);
		toCardMoves.Sort(scoreDesc);

		float toCardMoveWeight = 0.0f;
		if(toCardMoves.Count > 0)
			toCardMoveWeight = toCardMoves.First<RBMove>().weight;
		
		// Playing either source card on its own beats the combo, so combining is filler at most.
		if(fromCardMoveWeight > comboCardMoveWeight || toCardMoveWeight > comboCardMoveWeight)
		{
			return robot.hand.handFull ? wastefulMoveWeightWhenHandIsFull : 0.0f;
		}
		else
		{
			// An energy combo keeps only a token weight of 0.0025 if it has any playable move at
			// all.
			if(comboCard.cardType == RBCardType.Energy)
			{
				comboCardMoveWeight = comboCardMoveWeight > 0f ? comboForEnergyWeight : 0f;
			}
		}

		float multipler = comboWeightMultiplier;

		// A higher multiplier (0.85 instead of 0.75) applies when the hand holds no card of the
		// result's type, or when the result is an upgrade-either card and the hand lacks one of
		// the two upgrade types.
		bool combinedResultIsDifferentCard = (robot.hand.RetrieveCardByType(comboCard.cardType) == null);
		bool resultIsUpgradeEitherCard = comboCard.IsUpgradeEitherCard() && !(robot.hand.RetrieveCardByType(RBCardType.UpgradeAttack) != null && robot.hand.RetrieveCardByType(RBCardType.UpgradeDefence) != null);
		if(combinedResultIsDifferentCard || resultIsUpgradeEitherCard)
			multipler = comboWeightMultiplierWhenResultNotInHand;

		// With no value lost and the result type already in hand, a best combo move of 0.8 gives
		// 0.8 × 0.75 = 0.6.
		comboCardMoveWeight = comboCardMoveWeight * (1.0f - normalisedCardDiffential) * multipler;
		return comboCardMoveWeight;
	}

	public override float CalculateEndTurnMoveWeight(RBRobot robot)
	{	
		return endTurnWeight;
	}

	/// <summary>
	/// Drawing is weighted higher the fewer action cards are held, between minDrawPaidCardWeight
	/// (0.4) and maxDrawPaidCardWeight (0.65).
	/// </summary>
	public override float calculateDrawActionCardMoveWeight(RBRobot robot)
	{
		float score = MathX.Normalize(0, 5, robot.hand.actionCards.Count);
		// The outer clamp keeps the score within 0.4..0.65 whatever the normalised hand count is.
		score = Mathf.Clamp(minDrawPaidCardWeight + (1.0f - score) * (maxDrawPaidCardWeight - minDrawPaidCardWeight), minDrawPaidCardWeight, maxDrawPaidCardWeight);
		
		if(printDebug)
			Debug.Log(robot.Name.ToUpper() + " - DRAW CARD score = " + score);
		
		return score;
	}

	/// <summary>
	/// Damage cards rank lower when energy exceeds the play cost, and higher when energy is at or
	/// below it.
	/// </summary>
	public override float CalculateDamageCardMoveWeight(RBRobot robot, RBDamageCard damageCard) 
	{
		if(robot.Energy > robot.moveCostManager.PlayDamageCardEnergyCost)
			return damageCardWeightLowPriority;
		
		return damageCardWeight;
	}

	/// <summary>
	/// Special boosts read the robot's own boostSlot, not the slot argument, and score a flat 0.65
	/// only while it is empty.
	/// </summary>
	public override float CalculateBoobyTrapBoostCardMoveWeight(RBRobot robot, RBBoostSlot slot, RBBoobyTrapBoostCard boostCard) 
	{
		if(robot.boostSlot.IsEmpty)
		{
			return specialBoostWeight;
		}
		else
		{
			return robot.hand.handFull ? wastefulMoveWeightWhenHandIsFull : 0.0f;
		}
	}

	public override float CalculateBoostKillerCardMoveWeight(RBRobot robot, RBBoostSlot slot, RBBoostKillerCard boostCard) 
	{
		if(robot.boostSlot.IsEmpty)
		{
			return specialBoostWeight;
		}
		else
		{
			return robot.hand.handFull ? wastefulMoveWeightWhenHandIsFull : 0.0f;
		}
	}

	/// <summary>
	/// X2 boosts are never chosen, with no full-hand filler either.
	/// </summary>
	public override float CalculateBoostX2CardMoveWeight(RBRobot robot, RBBoostSlot slot, RBBoostX2Card boostCard) 
	{
		return 0f;
	}

	public override float CalculateDeflectorBoostCardMoveWeight(RBRobot robot, RBBoostSlot slot, RBDeflectorBoostCard boostCard) 
	{
		if(robot.boostSlot.IsEmpty)
		{
			return specialBoostWeight;
		}
		else
		{
			return robot.hand.handFull ? wastefulMoveWeightWhenHandIsFull : 0.0f;
		}
	}

	public override float CalculateDiversionBoostCardMoveWeight(RBRobot robot, RBBoostSlot slot, RBDiversionBoostCard boostCard) 
	{
		if(robot.boostSlot.IsEmpty)
		{
			return specialBoostWeight;
		}
		else
		{
			return robot.hand.handFull ? wastefulMoveWeightWhenHandIsFull : 0.0f;
		}
	}

	public override float CalculateInverterBoostCardMoveWeight(RBRobot robot, RBBoostSlot slot, RBInverterBoostCard boostCard) 
	{
		if(robot.boostSlot.IsEmpty)
		{
			return specialBoostWeight;
		}
		else
		{
			return robot.hand.handFull ? wastefulMoveWeightWhenHandIsFull : 0.0f;
		}
	}

	public override float CalculateRewireBoostCardMoveWeight(RBRobot robot, RBBoostSlot slot, RBRewireBoostCard boostCard) 
	{
		if(robot.boostSlot.IsEmpty)
		{
			return specialBoostWeight;
		}
		else
		{
			return robot.hand.handFull ? wastefulMoveWeightWhenHandIsFull : 0.0f;
		}
	}
	
	/// <summary>
	/// A filled slot with fuel 0 gains nothing; otherwise the card's fuel is clamped to the room
	/// left below 5. A filled slot at 3 with a card of 4 gains 2 and wastes 2, while an unfilled
	/// slot takes the card's whole fuel, capped at 5.
	/// </summary>
	public override float CalculateStandardBoostCardMoveWeight(RBRobot robot, RBBoostSlot slot, RBStandardBoostCard boostCard)
	{
		int gain;

		if(slot.Filled)
		{
			if(slot.FuelValue == 0)
			{
				gain = 0;
			}
			else
			{
				int availableSlotFuel = 5 - slot.FuelValue;
				gain = Mathf.Clamp(boostCard.FuelValue, 0, availableSlotFuel);
			}
		}
		else
		{
			gain = boostCard.FuelValue;
		}
		
		gain = Mathf.Clamp(gain, 0, 5);

		int wastage = boostCard.FuelValue - gain;

		if(gain <= 0)
			return robot.hand.handFull ? wastefulMoveWeightWhenHandIsFull : 0.0f;

		float slotIsEmpty = slot.IsEmpty ? 1.0f : 0.0f;

		FuzzyMoveState fuzzyMoveState = new FuzzyMoveState(gain, wastage);
			
		// The constant 1.0 term weighted 0.3 lifts every boost with positive gain above 0.3 of the
		// scale.
		float score = MathX.WeightedAverage(new List<Vector2>(){
			new Vector2(fuzzyMoveState.moveGain, 0.25f),
			new Vector2(fuzzyMoveState.moveLowWastage,0.25f),
			new Vector2(slotIsEmpty,0.2f),
			new Vector2(1.0f, 0.3f),
		});
		
		if(printDebug)
			Debug.Log(robot.Name.ToUpper() + "- BOOST value " + boostCard.FuelValue + ", gain = " + gain + ", wastage = " + wastage +  ", score = " + score);
		
		return score;
	}


	/// <summary>
	/// Attack is considered only when the controller allows it and energy is at most one above the
	/// attack cost. With a cost of 2, energy 3 may attack and energy 4 returns 0. The score is the
	/// game state's ourAttackDifferentialGood as is.
	/// </summary>
	public override float calculateAttackMoveWeight(RBRobot robot, RBRobot targetPlayer)
	{
		if(!robot.Controller.CanAttack)
			return 0f;
		if(robot.Energy > robot.moveCostManager.AttackEnergyCost + 1)
			return 0f;

		FuzzyGameState fuzzyGameStateBefore = new FuzzyGameState(robot);

		if(printDebug)
			Debug.Log(robot.Name.ToUpper() + " - ATTACK: score = " + fuzzyGameStateBefore.ourAttackDifferentialGood);
		
		return fuzzyGameStateBefore.ourAttackDifferentialGood;
	}


	/// <summary>
	/// A lock counts as visible only when this robot's hand is not hidden and the slot has no
	/// stealth.
	/// </summary>
	private bool CanAISeeLock(RBRobot aiRobot, RBCircuitLayoutSlot slot)
	{
		if(!aiRobot.Controller.isHandHidden && !slot.HasStealth)
			return true;
		else
			return false;
	}
	
}
