/*
 * Scores a beginner robot's candidate moves with fixed weights, so most move types always get the
 * same score. Upgrade moves, hacks on its own slots, and swaps go through CalcUpgradeMoveWeight
 * instead. That method returns 0 when the card would not raise the slot or would push the target
 * value past the cap.
 */
using UnityEngine;

public class RBRobotMoveWeightCalculator_Beginner : MoveWeightCalculator
{
    /// <summary>
    /// The end-turn, combo and paid-draw weights are far smaller than the card weights.
    /// </summary>
    float endTurnWeight = .0001f;
	float comboWeight = .0002f;
	float drawPaidCardWeight = .0003f;
	float energyWeight = .3f;
	float emptySlotUpgradeCardWeight = .6f;
	float baseUpgradeCardWeight = .5f;
	float baseModCardWeight = .4f;
	int maxTargetSlotValue = 7;

	public override float calculateDrawActionCardMoveWeight(RBRobot robot)
	{
		return drawPaidCardWeight;
	}

	public override float CalculateUpgradeAttackMoveWeight(RBRobot robot, RBCircuitLayoutSlot slot, RBUpgradeCard upgradeCard)
	{
		return CalcUpgradeMoveWeight(robot.attackCircuit.CircuitValue, slot.FuelValue, upgradeCard.FuelValue, baseUpgradeCardWeight, slot.IsEmpty);
	}

	public override float CalculateUpgradeDefenceMoveWeight(RBRobot robot, RBCircuitLayoutSlot slot, RBUpgradeCard upgradeCard)
	{
		return CalcUpgradeMoveWeight(robot.defenceCircuit.CircuitValue, slot.FuelValue, upgradeCard.FuelValue, baseUpgradeCardWeight, slot.IsEmpty);
	}

	/// <summary>
	/// Example: strength 6, slot fuel 2 and card fuel 4 give space 4 and fuel min(6, 5) = 5. The
	/// target is 4 + 5 = 9, which is above the cap of 7, so the weight is 0.
	/// </summary>
	float CalcUpgradeMoveWeight(int strength, int slotFuelValue, int upgradeCardFuelValue, float baseWeight, bool isEmpty = false)
	{
		int availableSpace = strength - slotFuelValue;
		int fuelValue = Mathf.Clamp(slotFuelValue + upgradeCardFuelValue, 0, 5);
		int targetSlotValue = availableSpace + fuelValue;
		int cardValue = fuelValue - slotFuelValue;
		// The card value is zero or negative when the slot is already at 5 or the card adds
		// nothing, so the move scores 0.
		if (targetSlotValue > maxTargetSlotValue || cardValue <= 0)
			return 0;

		if (isEmpty)
			return emptySlotUpgradeCardWeight;

		return baseWeight;
	}

	public override float CalculateHackCardMoveWeight(RBRobot robot, RBCircuitLayoutSlot slot, RBHackCard hackCard, bool isOwn, bool isAttackSlot)
	{
		if (isOwn)
		{
			if (slot.IsDefence)
				return CalcUpgradeMoveWeight(robot.defenceCircuit.CircuitValue, slot.FuelValue, hackCard.FuelValue, baseModCardWeight);
			return CalcUpgradeMoveWeight(robot.attackCircuit.CircuitValue, slot.FuelValue, hackCard.FuelValue, baseModCardWeight);
		}

		// On an opponent's slot, the card fuel is clamped to the slot's fuel, so an empty slot or
		// a zero-fuel card scores 0.
		int fuelValue = Mathf.Clamp(hackCard.FuelValue, 0, slot.FuelValue);
		if (fuelValue > 0)
			return baseModCardWeight;

		return 0;
	}
	public override float CalculateGlitchCardMoveWeight(RBRobot robot, RBCircuitLayoutSlot slot, RBGlitchCard glitchCard, bool isOwn, bool isAttackSlot)
	{
		return baseModCardWeight;
	}

	public override float CalculateLockCardMoveWeight(RBRobot robot, RBCircuitLayoutSlot slot, RBLockCard lockCard, bool isOwn, bool isAttackSlot)
	{
		return baseModCardWeight;
	}

	public override float CalculateSwapCardMoveWeight(RBRobot robot, RBCircuitLayoutSlot fromSlot, RBCircuitLayoutSlot toSlot, RBSwapCard swapCard, bool isAttackSlot)
	{
		RBRobot opponent = robot.RetrieveOpponent();
		RBCircuitLayoutSlot ownSlot = robot.RetrieveCircuitSlot(fromSlot.type);
		RBCircuitLayoutSlot opponentsSlot = opponent.RetrieveCircuitSlot(fromSlot.type);

		// The swap is scored as an upgrade by the fuel difference between the same-type slots. A
		// negative difference lowers the fuel, so the swap scores 0.
		int cardValue = opponentsSlot.FuelValue - ownSlot.FuelValue;
		if (fromSlot.IsDefence)
			return CalcUpgradeMoveWeight(robot.defenceCircuit.CircuitValue, fromSlot.FuelValue, cardValue, baseModCardWeight);
		return CalcUpgradeMoveWeight(robot.attackCircuit.CircuitValue, fromSlot.FuelValue, cardValue, baseModCardWeight);
	}

    public override float CalculateEndTurnMoveWeight(RBRobot robot)
	{
		return endTurnWeight;
	}

	public override float calculateActionComboMoveWeight(RBRobot robot, RBCard fromCard, RBCard toCard)
	{
		return comboWeight;
	}

	public override float CalculateEnergyCardMoveWeight(RBRobot robot, RBEnergyCard energyCard)
	{
		return energyWeight;
	}
}
