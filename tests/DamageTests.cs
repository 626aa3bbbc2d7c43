/*
 * Each test builds a battle for tournament 1 at battle index 3, with the user at 10 health against
 * an enemy Sentry, and drives the robots' damage calls directly. Fists are traced through a
 * complete defence circuit, then the boost, then health. Separate tests cover health at and below
 * zero, the cash tallies, boost killing and the spending of the defence after a hit. A fourth test
 * needs no battle and checks which card each combo pair yields.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Job 4: the rules under the attack animation and the fist flight (RBRobot.LandFist and
/// TakeDamage, boosts, overkill), and the combo rules.
/// </summary>
public class DamageTests
{
	/// <summary>
	/// Only the enemy's health varies; the user always starts at 10.
	/// </summary>
	static RBModel Battle(int enemyHealth)
	{
		Main main = T17Battle.StartTournament(1);
		main.currentBattleIndex = 3;
		return T17Battle.CreateBattle(main, T17Battle.User(CharacterId.Franklin, 10, false), T17Battle.User(CharacterId.Sentry, enemyHealth, true));
	}

	[Fact]
	public void FistsDrainACompleteDefenceThenTheBoostThenHealth()
	{
		RBModel model = Battle(6);
		RBRobot attacker = model.p1Robot, defender = model.p2Robot;
		T17Battle.Fill(defender.defenceCircuit.topSlot, 2);
		T17Battle.Fill(defender.defenceCircuit.bottomSlot, 1);
		defender.boostSlot.FillWith(new RBStandardBoostCard(new RBFuelCard(1)));

		// Fists of 1 against slots of 2 and 1: the top slot takes two and the bottom one, so the
		// circuit is used up but not yet due to explode.
		for (int i = 0; i < 3; i++)
			defender.LandFist(attacker, 1, true);
		Assert.Equal(2, defender.defenceCircuit.topSlot.tempConsumedValue);
		Assert.Equal(1, defender.defenceCircuit.bottomSlot.tempConsumedValue);
		Assert.False(defender.HasToExplodeCircuits);
		// A fist thrown back by a deflector cannot be stopped by the boost.
		defender.LandFist(attacker, 1, false);
		Assert.Equal(5, defender.robot.Health);
		defender.LandFist(attacker, 1, true);
		Assert.Equal(1, defender.boostSlot.tempConsumedValue);
		Assert.True(defender.HasToExplodeCircuits);
		defender.LandFist(attacker, 1, true);
		Assert.Equal(4, defender.robot.Health);

		// Half a defence circuit stops nothing.
		T17Battle.Fill(attacker.defenceCircuit.topSlot, 5);
		attacker.LandFist(defender, 2, true);
		Assert.Equal(8, attacker.robot.Health);
		Assert.Equal(0, attacker.defenceCircuit.topSlot.tempConsumedValue);
	}

	[Fact]
	public void ZeroHealthLeavesOneRobotAliveAndOnlyHealthBelowZeroIsOverkill()
	{
		RBModel model = Battle(2);
		RBRobot attacker = model.p1Robot, defender = model.p2Robot;
		int heard = -1;
		defender.OnTakeDamage += (robot, damage, cash) => heard = damage;

		// A zero hit still raises OnTakeDamage, reporting 0, and leaves health at 2.
		defender.TakeDamage(attacker, 0, true);
		Assert.Equal(0, heard);
		Assert.Equal(2, defender.robot.Health);

		// Exactly 2 damage leaves health at 0: the robot is dead, but no overkill is counted.
		defender.TakeDamage(attacker, 2, true);
		Assert.Equal(0, defender.robot.Health);
		Assert.False(defender.Alive);
		Assert.Equal(0, attacker.robot.inflictedOverkill);
		// The battle's end rule: one robot left alive.
		Assert.Equal(new[] { attacker }, model.playerManager.AlivePlayers);

		// A further 3 takes health to -3 and counts 3 overkill. receivedDamage totals both hits, 2
		// + 3 = 5.
		defender.TakeDamage(attacker, 3, true);
		Assert.Equal(-3, defender.robot.Health);
		Assert.Equal(3, attacker.robot.inflictedOverkill);
		Assert.Equal(5, defender.robot.receivedDamage);

		// Cash for hits goes to the money and to its tally, overkill apart.
		int money = attacker.Money;
		// Both amounts go into Money (320 in all), but each goes to its own tally.
		attacker.AddDamageCash(20, false);
		attacker.AddDamageCash(300, true);
		Assert.Equal(money + 320, attacker.Money);
		Assert.Equal(20, attacker.damageBonusValue);
		Assert.Equal(300, attacker.overkillBonusValue);
	}

	[Fact]
	public void BoostKillerX2AndDeflectorFollowTheRobotRules()
	{
		RBModel model = Battle(6);
		RBRobot attacker = model.p1Robot, defender = model.p2Robot;
		// CreateModel gives only the robots a viewTransform, so the boost slot gets one of its own
		// here.
		defender.boostSlot.viewTransform = new GameObject("boostSlot").transform;
		attacker.boostSlot.FillWith(new RBBoostKillerCard());
		Assert.True(attacker.CheckHasBoostKiller());
		Assert.False(defender.CheckHasBoostKiller());

		// Only x2 and the standard boost can be killed.
		foreach (RBActionCard boost in new RBActionCard[] { new RBInverterBoostCard(), new RBBoobyTrapBoostCard(), new RBDeflectorBoostCard(), new RBBoostKillerCard() })
		{
			// Inverter, booby trap, deflector and boost killer all report that they cannot be
			// killed.
			defender.boostSlot.FillWith(boost);
			Assert.False(defender.boostSlot.CanCurrentBoostBeKilled());
		}
		defender.boostSlot.FillWith(new RBBoostX2Card());
		Assert.True(defender.boostSlot.CanCurrentBoostBeKilled());
		defender.KillBoostCard();
		Assert.True(defender.boostSlot.IsEmpty);

		// An x2 on the defence lasts for one attack.
		defender.defenceCircuit.SetX2(true);
		defender.defenceCircuit.phantomTopSlot.SetX2(true);
		// Resetting clears x2 on both the top slot and its phantom.
		defender.ResetDefenceCircuitSlot(false);
		Assert.False(defender.defenceCircuit.topSlot.isX2);
		Assert.False(defender.defenceCircuit.phantomTopSlot.isX2);

		// After a hit that got through, the defence circuit and the boost are spent and the deflector is gone.
		T17Battle.Fill(defender.defenceCircuit.topSlot, 1);
		T17Battle.Fill(defender.defenceCircuit.bottomSlot, 1);
		defender.boostSlot.FillWith(new RBDeflectorBoostCard());
		defender.useDeflectionOnHit = true;
		defender.UpdateCircuitAfterDefence(true);
		// The checks wait until 120 frames have run after the defence update.
		TestWorld.RunFrames(120);
		Assert.True(defender.defenceCircuit.AllSlotsEmpty);
		Assert.True(defender.boostSlot.IsEmpty);
		Assert.False(defender.useDeflectionOnHit);
	}

	[Fact]
	public void CombosJoinCardsOfOneKindIntoTheCardTheirRuleNames()
	{
		T17Battle.Start();
		RRobot robot = T17Battle.User(CharacterId.Franklin, 10, false).Robot;
		int combined, extra;
		// Every combo pair is first checked as comboable. The combined and extra outputs are
		// captured but never checked.
		RBActionCard Combo(RBActionCard from, RBActionCard to)
		{
			Assert.True(RBComboManager.CanBeComboed(from, to));
			return RBComboManager.RetrieveComboActionCard(robot, from, to, out combined, out extra);
		}

		// Upgrades of different kinds do not combo, and neither do a hack and an energy card.
		Assert.False(RBComboManager.CanBeComboed(T17Battle.Card(RBCardType.UpgradeAttack, 1), T17Battle.Card(RBCardType.UpgradeDefence, 1)));
		Assert.False(RBComboManager.CanBeComboed(T17Battle.Card(RBCardType.Hack, 1), new RBEnergyCard(1)));

		// Attack upgrades of 1 and 2 give an either-upgrade of fuel 4. Defence upgrades of 3 and 4
		// give 5. Two either-upgrades of 1 give 3 energy.
		RBActionCard card = Combo(T17Battle.Card(RBCardType.UpgradeAttack, 1), T17Battle.Card(RBCardType.UpgradeAttack, 2));
		Assert.Equal(RBCardType.UpgradeEither, card.cardType);
		Assert.Equal(4, card.FuelValue);
		Assert.Equal(5, Combo(T17Battle.Card(RBCardType.UpgradeDefence, 3), T17Battle.Card(RBCardType.UpgradeDefence, 4)).FuelValue);
		card = Combo(T17Battle.Card(RBCardType.UpgradeEither, 1), T17Battle.Card(RBCardType.UpgradeEither, 1));
		Assert.Equal(3, ((RBEnergyCard)card).energyValue);

		// Hacks of 1 and 2 give a glitch of fuel 4. Two swaps give a lock, and a swap with a lock
		// gives 2 energy.
		card = Combo(T17Battle.Card(RBCardType.Hack, 1), T17Battle.Card(RBCardType.Hack, 2));
		Assert.Equal(RBCardType.Glitch, card.cardType);
		Assert.Equal(4, card.FuelValue);
		Assert.Equal(RBCardType.Lock, Combo(new RBSwapCard(), new RBSwapCard()).cardType);
		Assert.Equal(2, ((RBEnergyCard)Combo(new RBSwapCard(), new RBLockCard())).energyValue);
		Assert.Equal(RBCardType.UberHack, Combo(T17Battle.Card(RBCardType.Hack, 1), new RBUberSwapCard()).cardType);
		Assert.Equal(3, ((RBDamageCard)Combo(T17Battle.Card(RBCardType.Glitch, 5), new RBUberGlitchCard())).damageValue);
		Assert.Equal(RBCardType.BoobyTrapBoost, Combo(new RBUberHackCard(), new RBUberSwapCard()).cardType);

		// Energy 2 and 1 give 4, damage 2 and 3 give 5, and cash 1 and 2 give fuel 3 with
		// multiplier 2.
		Assert.Equal(4, ((RBEnergyCard)Combo(new RBEnergyCard(2), new RBEnergyCard(1))).energyValue);
		Assert.Equal(5, ((RBDamageCard)Combo(new RBDamageCard(2), new RBDamageCard(3))).damageValue);
		card = Combo(T17Battle.Card(RBCardType.Cash, 1), T17Battle.Card(RBCardType.Cash, 2));
		Assert.Equal(3, card.FuelValue);
		Assert.Equal(2, card.multiplierValue);
		Assert.Equal(RBCardType.DiversionBoost, Combo(T17Battle.Card(RBCardType.StandardBoost, 2), new RBBoostX2Card()).cardType);
		// A deflector with an inverter gives a standard boost of fuel 5.
		card = Combo(new RBDeflectorBoostCard(), new RBInverterBoostCard());
		Assert.Equal(RBCardType.StandardBoost, card.cardType);
		Assert.Equal(5, card.FuelValue);
	}
}
