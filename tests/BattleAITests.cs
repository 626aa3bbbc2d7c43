using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Job 4: the battle AI weighs its moves with the fuzzy game state and carries out its pick.</summary>
public class BattleAITests
{
	[Fact]
	public void PerfectAIPlaysItsHeaviestMoveThroughTheMoveExecuter()
	{
		Main main = T17Battle.StartTournament(1);
		main.currentBattleIndex = 3;
		main.isPerfectAI = true;
		// The attacker on the map moves first: here the AI.
		RBModel model = T17Battle.CreateBattle(main, T17Battle.User(CharacterId.Sentry, 6, true), T17Battle.User(CharacterId.Franklin, 10, false));
		RBRobot ai = model.p1Robot;
		Assert.IsType<RBRobotMoveWeightCalculator>(ai.weightCalculator);
		T17Battle.Fill(ai.attackCircuit.topSlot, 3);
		T17Battle.Fill(model.p2Robot.attackCircuit.topSlot, 4);
		T17Battle.Fill(model.p2Robot.attackCircuit.bottomSlot, 4);
		RBActionCard attackUpgrade = T17Battle.Card(RBCardType.UpgradeAttack, 3), defenceUpgrade = T17Battle.Card(RBCardType.UpgradeDefence, 3);
		// The card and slot views give the executer the places the card flies between.
		foreach (RBCircuitLayoutSlot slot in ai.AttackAndDefenceSlotList)
			slot.viewTransform = new GameObject(slot.type.ToString()).transform;
		attackUpgrade.viewTransform = new GameObject("attackUpgrade").transform;
		defenceUpgrade.viewTransform = new GameObject("defenceUpgrade").transform;

		RBMove executed = null;
		ai.Controller.moveManager.OnExecuteMove += move => executed = move;
		RBPlayerController controller = T17Battle.Play(model, 2, attackUpgrade, defenceUpgrade);
		RBMove[] choices = controller.moveManager.validMoves.Where(m => !(m is RBEndTurnMove) && m.weight > 0).ToArray();
		float heaviest = choices.Max(m => m.weight);
		Assert.True(choices.Count(m => m.weight < heaviest) > 0, "the moves weigh differently");

		TestWorld.RunUntil(() => executed != null, 300);
		Assert.Equal(heaviest, executed.weight);
		// Completing its attack circuit outweighs starting the defence or drawing.
		Assert.Same(ai.attackCircuit.bottomSlot, Assert.IsType<RBUpgradeCardMove>(executed).slot);
		Assert.True(ai.attackCircuit.IsComplete);
		Assert.Equal(1, ai.Energy);
		Assert.Equal(new[] { defenceUpgrade }, ai.hand.actionCards.Cards);
	}
}
