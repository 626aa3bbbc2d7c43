/*
 * A robot's battle state is built up through a played turn, filled circuit slots, a boost and cash
 * tallies, then saved through BattleGameStateDataManager, loaded back and checked field by field.
 * A second battle built from the same users then gives its first robot the loaded data, and that
 * robot must match the original's energy, money and bonus tallies.
 */
using System.Linq;
using Xunit;

/// <summary>Job 11 in a battle: a robot's battle state saved and given back.</summary>
public class BattleStateSaveTests
{
	[Fact]
	public void SavedBattleRobotComesBackTheSame()
	{
		Main main = T17Battle.StartTournament(1);
		main.currentBattleIndex = 3;
		RUser user = T17Battle.User(CharacterId.Franklin, 10, false), ai = T17Battle.User(CharacterId.Sentry, 6, true);
		RBModel model = T17Battle.CreateBattle(main, user, ai);
		// A hand of three cards with 4 energy; the swap card carries no fuel, so it is saved as
		// Swap:0.
		RBPlayerController player = T17Battle.Play(model, 4, T17Battle.Card(RBCardType.UpgradeAttack, 3), T17Battle.Card(RBCardType.Hack, 2), new RBSwapCard());
		RBRobot robot = player.model;
		T17Battle.Fill(robot.attackCircuit.topSlot, 4);
		T17Battle.Fill(robot.defenceCircuit.bottomSlot, 2);
		robot.boostSlot.FillWith(new RBStandardBoostCard(new RBFuelCard(3)));
		robot.AddCashTokenCash(150);
		// The false call feeds damageBonusValue and the true one feeds overkillBonusValue, as the
		// last asserts check.
		robot.AddDamageCash(40, false);
		robot.AddDamageCash(200, true);
		robot.AddChainCash(30);

		BattleGameStateData saved = new BattleGameStateData { robotStateDataList = model.playerManager.Players.Select(p => p.RetrieveStateData()).ToList() };
		BattleGameStateDataManager.SaveBattleGameStateData(saved);
		// Entry 0 is the user's robot, because the user is first in the battle's user list and
		// turn order.
		BattleRobotStateData data = BattleGameStateDataManager.LoadBattleGameStateData().robotStateDataList[0];

		Assert.Equal(CharacterId.Franklin, data.arenaRobotId);
		Assert.Equal(new[] { "UpgradeAttack:3", "Hack:2", "Swap:0" }, data.cardList.Select(c => c.cardType + ":" + c.cardFuel));
		Assert.True(data.attackTopSlot.isFilled);
		Assert.Equal(4, data.attackTopSlot.slotFuel);
		Assert.False(data.attackBottomSlot.isFilled);
		Assert.Equal(2, data.defenceBottomSlot.slotFuel);
		Assert.Equal(3, data.boostSlot.slotFuel);

		// The quick load builds the battle again and gives each robot its saved state.
		RBRobot loaded = T17Battle.CreateBattle(main, user, ai).p1Robot;
		// The user's robot in the rebuilt battle takes the saved data in place of its fresh state.
		loaded.InstantiateUserFromStateData(data);
		Assert.Equal(robot.Energy, loaded.Energy);
		Assert.Equal(robot.Money, loaded.Money);
		Assert.Equal(150, loaded.cashTokenCash);
		Assert.Equal(40, loaded.damageBonusValue);
		Assert.Equal(200, loaded.overkillBonusValue);
		Assert.Equal(30, loaded.chainBonusValue);
	}
}
