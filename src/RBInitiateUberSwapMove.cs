/*
 * Builds an uber swap as a list of slot pairs, each pairing one of the acting robot's slots with
 * one of the opponent's. The first constructor draws the pairs at random through
 * CalculateUberSwapMove; the second takes a prepared list as is.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// When pairs are generated here, fromSlot comes from the acting robot and toSlot from the
/// opponent.
/// </summary>
public class UberSwapMoveData {
	public RBCircuitLayoutSlot fromSlot;
	public RBCircuitLayoutSlot toSlot;

	public UberSwapMoveData(RBCircuitLayoutSlot fromSlot, RBCircuitLayoutSlot toSlot) {
		this.fromSlot = fromSlot;
		this.toSlot = toSlot;
	}
}

public class RBInitiateUberSwapMove : RBInitiateUberModMove {
	public List<UberSwapMoveData> moveDataList;
	public override UberModType uberModType { get { return(UberModType.Swap); } }
	public override string DebugInfo { get { return ("UBER SWAP: " + targetRobot.Character.Name + " - Weight: " + weight); } }

	public RBInitiateUberSwapMove(RBPlayerController player, RBRobot targetRobot, RBUberSwapCard uberSwapCard, int energyCost, float weighting = 1f) : base(player, targetRobot, uberSwapCard, energyCost, weighting) {
		moveDataList = new List<UberSwapMoveData>();
		CalculateUberSwapMove();
	}

	public RBInitiateUberSwapMove(RBPlayerController player, RBRobot targetRobot, RBUberSwapCard uberSwapCard, List<UberSwapMoveData> moveDataList, int energyCost) : base(player, targetRobot, uberSwapCard, energyCost) {
		this.moveDataList = moveDataList;
	}

	private void CalculateUberSwapMove() {
		RBRobot myRobot = player.model;
		RBRobot opponentRobot = player.gameModel.playerManager.RetrieveOpponent(myRobot);

		// Copies of the slot lists are made so the RemoveAt calls below leave the robots' own
		// lists untouched.
		List<RBCircuitLayoutSlot> myCircuitSlots = new List<RBCircuitLayoutSlot>(myRobot.RetrieveAttackAndDefenceSlotList(true));
		List<RBCircuitLayoutSlot> opponentCircuitSlots = new List<RBCircuitLayoutSlot>(opponentRobot.RetrieveAttackAndDefenceSlotList(true));

		// One draw per slot on the smaller side: 4 own slots against 3 opponent slots gives 3
		// draws.
		int count = Mathf.Min(myCircuitSlots.Count, opponentCircuitSlots.Count);

		for (int i = 0; i < count; i++) {
			int myIndex = UnityEngine.Random.Range(0, myCircuitSlots.Count);
			int opponentIndex = UnityEngine.Random.Range(0, opponentCircuitSlots.Count);

			RBCircuitLayoutSlot firstSlot = myCircuitSlots[myIndex];
			RBCircuitLayoutSlot secondSlot = opponentCircuitSlots[opponentIndex];

			// A pair is kept only when both slots can be modded, yet both are removed either way,
			// so the list can end up shorter than count or empty.
			if (firstSlot.CanBeModded && secondSlot.CanBeModded) {
				UberSwapMoveData moveData = new UberSwapMoveData(firstSlot, secondSlot);
				moveDataList.Add(moveData);
			}

			myCircuitSlots.RemoveAt(myIndex);
			opponentCircuitSlots.RemoveAt(opponentIndex);
		}
	}
}
