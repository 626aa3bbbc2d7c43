/*
 * Tests the battle's move rules through RBMoveManager. Each test builds a fresh battle with
 * Battle(), fills circuit slots and deals a hand through T17Battle, then asks for a move by card
 * and slot. A null from a RetrieveValid call means the move is refused, and refused moves with
 * their reasons are read from the manager's invalidMoves list. The second test executes its moves
 * in order, so each assertion depends on the state the move before it left.
 */
using System.Linq;
using Xunit;

/// <summary>Job 4: the moves a robot's hand and circuit give, the ones refused, and what executing them does.</summary>
public class MoveTests
{
	static RBModel Battle()
	{
		Main main = T17Battle.StartTournament(1);
		main.currentBattleIndex = 3;
		return T17Battle.CreateBattle(main, T17Battle.User(CharacterId.Franklin, 10, false), T17Battle.User(CharacterId.Sentry, 6, true));
	}

	[Fact]
	public void HandAndCircuitGiveTheValidMovesAndRefuseTheOthers()
	{
		RBModel model = Battle();
		RBRobot robot = model.p1Robot, enemy = model.p2Robot;
		// Only the top slots are filled, so each attack circuit is half complete: the upgrade has
		// an empty bottom slot to go to, and the attack stays refused.
		T17Battle.Fill(robot.attackCircuit.topSlot, 2);
		T17Battle.Fill(enemy.attackCircuit.topSlot, 3);
		RBActionCard upgrade = T17Battle.Card(RBCardType.UpgradeAttack, 3), unfuelled = (RBActionCard)RBCardFactory.Get(RBCardType.UpgradeDefence);
		RBActionCard hack = T17Battle.Card(RBCardType.Hack, 2), swap = T17Battle.Card(RBCardType.Swap), lockCard = T17Battle.Card(RBCardType.Lock);
		RBActionCard cash = T17Battle.Card(RBCardType.Cash, 2), boost = T17Battle.Card(RBCardType.BoostX2);
		RBEnergyCard energy = new RBEnergyCard(2);
		RBPlayerController player = T17Battle.Play(model, 1, upgrade, unfuelled, hack, swap, lockCard, energy, cash);
		player.AddActionCardToHand(boost, 0);
		// The boost card goes into the hand after Play, so the moves are rebuilt, as they are
		// again after the energy change below.
		player.moveManager.RebuildMoves();

		// With the last argument true only a valid move comes back: the empty bottom slot takes
		// the upgrade, and the filled top slot refuses it but takes a re-upgrade.
		Assert.NotNull(RBMoveManager.RetrieveValidUpgradeMove(player, robot.attackCircuit.bottomSlot, (RBUpgradeCard)upgrade, true));
		Assert.Null(RBMoveManager.RetrieveValidUpgradeMove(player, robot.attackCircuit.topSlot, (RBUpgradeCard)upgrade, true));
		Assert.NotNull(RBMoveManager.RetrieveValidReupgradeMove(player, robot.attackCircuit.topSlot, (RBUpgradeCard)upgrade, true));
		// Even with false, no move comes back for the unfuelled card, so its move is taken from
		// RBPlayStateMoveGenerator further down.
		Assert.Null(RBMoveManager.RetrieveValidUpgradeMove(player, robot.defenceCircuit.topSlot, (RBUpgradeCard)unfuelled, false));
		// Hacks go to a filled slot on either robot, but not to the enemy's empty bottom slot.
		Assert.NotNull(RBMoveManager.RetrieveValidHackMove(player, enemy.attackCircuit.topSlot, (RBHackCard)hack, true));
		Assert.NotNull(RBMoveManager.RetrieveValidHackMove(player, robot.attackCircuit.topSlot, (RBHackCard)hack, true));
		Assert.Null(RBMoveManager.RetrieveValidHackMove(player, enemy.attackCircuit.bottomSlot, (RBHackCard)hack, true));
		RBInitiateSwapMove swapMove = RBMoveManager.RetrieveValidSwapMove(player, robot.attackCircuit.topSlot, (RBSwapCard)swap, true);
		Assert.Same(enemy.attackCircuit.topSlot, swapMove.toSlot);
		Assert.NotNull(RBMoveManager.RetrieveValidLockMove(player, enemy.attackCircuit.topSlot, (RBLockCard)lockCard, true));
		Assert.NotNull(RBMoveManager.RetrieveValidEnergyMove(player, robot, energy, true));
		Assert.NotNull(RBMoveManager.RetrieveValidCashMove(player, robot, (RBCashCard)cash, true));
		Assert.NotNull(RBMoveManager.RetrieveValidBoostMove(player, robot.boostSlot, boost, true));
		Assert.Null(RBMoveManager.RetrieveValidAttackMove(player, true));

		// An attack with half a circuit and too little energy: both reasons, the higher priority first.
		RBInitiateAttackMove attack = player.moveManager.invalidMoves.OfType<RBInitiateAttackMove>().Single();
		Assert.Equal(new[] { "Your attack circuit is not complete.", "Attacking costs 3" }, attack.invalidReasons.Select(r => r.errorText));

		// Not enough energy: the moves are still there, refused with their cost.
		robot.Energy = 0;
		// With 0 energy the upgrade, which costs 1, is found only when invalid moves are allowed,
		// and its cost is the one reason; the energy card needs no energy and stays valid.
		player.moveManager.RebuildMoves();
		Assert.Null(RBMoveManager.RetrieveValidUpgradeMove(player, robot.attackCircuit.bottomSlot, (RBUpgradeCard)upgrade, true));
		RBUpgradeCardMove refused = RBMoveManager.RetrieveValidUpgradeMove(player, robot.attackCircuit.bottomSlot, (RBUpgradeCard)upgrade, false);
		Assert.Contains(refused, player.moveManager.invalidMoves);
		Assert.Equal("Upgrading costs 1", refused.invalidReasons.Single().errorText);
		Assert.Equal("Cashing costs 1", player.moveManager.invalidMoves.OfType<RBInitiateCashMove>().Single().invalidReasons.Single().errorText);
		Assert.Contains(player.moveManager.validMoves, m => m is RBInitiateEnergyMove);

		// A card without fuel: its moves are refused, fuel first.
		RBMove unfuelledMove = RBPlayStateMoveGenerator.RetrieveMoveListByCard(player, unfuelled)[0];
		// The move is validated directly, and the fuel reason comes before the cost reason.
		unfuelledMove.Validate();
		Assert.False(unfuelledMove.valid);
		Assert.Equal(new[] { "Actions must be fueled before they can be played.", "Upgrading costs 1" }, unfuelledMove.invalidReasons.Select(r => r.errorText));
	}

	[Fact]
	public void UpgradeEnergyAndCashMovesChangeTheRobot()
	{
		RBModel model = Battle();
		RBRobot robot = model.p1Robot;
		T17Battle.Fill(robot.attackCircuit.topSlot, 2);
		RBActionCard upgrade = T17Battle.Card(RBCardType.UpgradeAttack, 3), reupgrade = T17Battle.Card(RBCardType.UpgradeAttack, 4);
		RBActionCard cash = T17Battle.Card(RBCardType.Cash, 2);
		RBEnergyCard energy = new RBEnergyCard(2);
		// The test expects energy to go 3, 2 after the upgrade costing 1, 1 after the re-upgrade,
		// 3 after the energy card worth 2, and 2 after cashing, each step depending on the one
		// before.
		RBPlayerController player = T17Battle.Play(model, 3, upgrade, reupgrade, energy, cash);

		player.moveManager.ExecuteMove(RBMoveManager.RetrieveValidUpgradeMove(player, robot.attackCircuit.bottomSlot, (RBUpgradeCard)upgrade, true));
		Assert.Equal(3, robot.attackCircuit.bottomSlot.FuelValue);
		Assert.Equal(2, robot.Energy);
		Assert.DoesNotContain(upgrade, robot.hand.actionCards.Cards);

		// Re-upgrading adds the fuel, up to 5.
		player.moveManager.ExecuteMove(RBMoveManager.RetrieveValidReupgradeMove(player, robot.attackCircuit.topSlot, (RBUpgradeCard)reupgrade, true));
		// The top slot held 2 and the card brings 4, and the sum of 6 is held at 5. With the
		// bottom slot's 3, the circuit is complete.
		Assert.Equal(5, robot.attackCircuit.topSlot.FuelValue);
		Assert.Equal(1, robot.Energy);
		Assert.True(robot.attackCircuit.IsComplete);

		player.moveManager.ExecuteMove(RBMoveManager.RetrieveValidEnergyMove(player, robot, energy, true));
		Assert.Equal(3, robot.Energy);

		int money = robot.Money;
		player.moveManager.ExecuteMove(RBMoveManager.RetrieveValidCashMove(player, robot, (RBCashCard)cash, true));
		// Cashing adds 100 to Money and records the same 100 in cashTokenCash. All four cards are
		// played by now, so the hand is empty.
		Assert.Equal(money + 100, robot.Money);
		Assert.Equal(100, robot.cashTokenCash);
		Assert.Equal(2, robot.Energy);
		Assert.Empty(robot.hand.actionCards.Cards);

		// The circuit is complete now: only the attack's cost stands in its way.
		RBInitiateAttackMove attack = player.moveManager.invalidMoves.OfType<RBInitiateAttackMove>().Single();
		Assert.Equal("Attacking costs 3", attack.invalidReasons.Single().errorText);

		// A draw puts one card in the hand and ends once.
		RBDrawActionCardMove draw = new RBDrawActionCardMove(player, 1);
		// OnEnd is counted to show the draw ends exactly once.
		int ends = 0;
		draw.OnEnd += () => ends++;
		player.moveManager.ExecuteMove(draw);
		Assert.Single(robot.hand.actionCards.Cards);
		Assert.Equal(1, ends);
	}
}
