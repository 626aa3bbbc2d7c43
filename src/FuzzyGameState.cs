/*
 * Condenses both robots' circuit state into per-side fuzzy scores: completion flags, attack
 * differentials, strength ratios, and weighted threat and vulnerability readings. All values are
 * computed once in the constructor from the robot passed in and from the opponent that its player
 * manager returns, using fuel values, slot fill proportions and circuit values. The public fields
 * are snapshots and do not follow later changes to the board. Fuzzy readings come from the shared
 * sets in RobotFuzzyFunctions and are combined with FuzzyMath.NOT and MathX.WeightedAverage.
 */
using System.Collections.Generic;
using UnityEngine;

public class FuzzyGameState
{
    public float enemyAttackThreat;
    public float ourAttackThreat;

    public float enemyAttackVulnerability;
    public float ourAttackVulnerability;

    public float ourAttackDifferentialGood;
    public float enemyAttackDifferentialGood;

    public int ourAttackCompletion;
    public int ourDefenceCompletion;
    public int enemyAttackCompletion;
    public int enemyDefenceCompletion;

    public float ourAttackStrength;
    public float ourDefenceStrength;
    public float enemyAttackStrength;
    public float enemyDefenceStrength;

    /// <summary>
    /// The robot passed in is "our" side. RetrieveOpponent supplies the enemy, so passing the other
    /// robot mirrors every our/enemy field.
    /// </summary>
    public FuzzyGameState(RBRobot robot)
    {
        // The explicit cast throws InvalidCastException if PlayerManager is not an
        // RBPlayerManager.
        var playerManager = (RBPlayerManager)robot.PlayerManager;
        var opponent      = playerManager.RetrieveOpponent(robot);
        int enemyAttackFuel                = opponent.attackCircuit.StealthAndHarmonyFuelValue;
        int enemyDefenceFuel               = opponent.defenceCircuit.StealthAndHarmonyFuelValue;
        float enemyAttackProportionOfSlots = opponent.attackCircuit.ProportionFilledSlots;
        float enemyDefenceProportionOfSlots = opponent.defenceCircuit.ProportionFilledSlots;
        int enemyHealth = opponent.robot.Health;

        int ourAttackFuel                = robot.attackCircuit.StealthAndHarmonyFuelValue;
        int ourDefenceFuel               = robot.defenceCircuit.StealthAndHarmonyFuelValue;
        float ourAttackProportionOfSlots  = robot.attackCircuit.ProportionFilledSlots;
        float ourDefenceProportionOfSlots = robot.defenceCircuit.ProportionFilledSlots;
        int ourHealth = robot.robot.Health;

        // Our boosted attack minus the enemy's defence circuit value. For example, attack 7
        // against defence 4 gives 3, and a filled opponent boost slot takes off 2 more, leaving 1.
        int ourAttackDifferential  = robot.BoostedAttackValue  - opponent.defenceCircuit.CircuitValue;
        if (opponent.boostSlot.Filled)
            ourAttackDifferential -= 2;

        // The enemy's attack minus our boosted defence, raised by 2 when the opponent's boost slot
        // is filled. For example, attack 6 against defence 5 with a filled slot gives 3.
        int enemyAttackDifferential = opponent.attackCircuit.CircuitValue - robot.BoostedDefenceValue;
        if (opponent.boostSlot.Filled)
            enemyAttackDifferential += 2;

        // These labels must match the keys registered in RobotFuzzyFunctions, or the lookups below
        // find no set.
        const string low = "low";
        const string veryLow = "veryLow";
        // Measures how far the fuel falls within the veryLow-to-low span. NOT turns that into a
        // reading of how clearly the fuel is above low.
        float enemyAttackHigh  = FuzzyMath.NOT(RobotFuzzyFunctions.CircuitValue.GetIsWithin(enemyAttackFuel, veryLow, low));
        float enemyDefenceHigh = FuzzyMath.NOT(RobotFuzzyFunctions.CircuitValue.GetIsWithin(enemyDefenceFuel, veryLow, low));
        float enemyHealthLow   = RobotFuzzyFunctions.Health.GetIsWithin(enemyHealth, veryLow, low);
                            
        float ourAttackHigh  = FuzzyMath.NOT(RobotFuzzyFunctions.CircuitValue.GetIsWithin(ourAttackFuel, veryLow, low));
        float ourDefenceHigh = FuzzyMath.NOT(RobotFuzzyFunctions.CircuitValue.GetIsWithin(ourDefenceFuel, veryLow, low));
        float ourHealthLow   = RobotFuzzyFunctions.Health.GetIsWithin(ourHealth, veryLow, low);
        
        // Stored as 0 or 1 so completion can enter arithmetic alongside the fuzzy scores.
        ourAttackCompletion    = robot.attackCircuit.IsComplete ? 1 : 0;
        ourDefenceCompletion   = robot.defenceCircuit.IsComplete ? 1 : 0;
        enemyAttackCompletion  = opponent.attackCircuit.IsComplete ? 1 : 0;
        enemyDefenceCompletion = opponent.defenceCircuit.IsComplete ? 1 : 0;

        // Only the veryLow set is read. Its complement scores any differential that lies clear of
        // veryLow as good.
        ourAttackDifferentialGood   = FuzzyMath.NOT(RobotFuzzyFunctions.AttackDifferential.GetMembership(ourAttackDifferential, veryLow));
        enemyAttackDifferentialGood = FuzzyMath.NOT(RobotFuzzyFunctions.AttackDifferential.GetMembership(enemyAttackDifferential, veryLow));

        // The float cast avoids integer division: circuit value 6 over max fuel 8 gives 0.75,
        // where int division would give 0. The clamp holds any value above max fuel at 1.
        ourAttackStrength     = Mathf.Clamp((float)robot.attackCircuit.CircuitValue / robot.attackCircuit.MaxFuelValue, 0f, 1f);
        ourDefenceStrength    = Mathf.Clamp((float)robot.defenceCircuit.CircuitValue / robot.defenceCircuit.MaxFuelValue, 0f, 1f);
        enemyAttackStrength   = Mathf.Clamp((float)opponent.attackCircuit.CircuitValue / opponent.attackCircuit.MaxFuelValue, 0f, 1f);
        enemyDefenceStrength  = Mathf.Clamp((float)opponent.defenceCircuit.CircuitValue / opponent.defenceCircuit.MaxFuelValue, 0f, 1f);

        // Each Vector2 holds a value and its weight. Fuel level weighs .6 and slot fill weighs .4,
        // so fully high fuel with half the slots filled gives a weighted mean of .6 × 1 + .4 × .5
        // = 0.8.
        enemyAttackThreat = MathX.WeightedAverage(
                                                  new List<Vector2>
                                                  {
                                                      new Vector2(enemyAttackHigh, .6f),
                                                      new Vector2(enemyAttackProportionOfSlots, .4f)
                                                  }
                                                 );

        ourAttackThreat = MathX.WeightedAverage(
                                                new List<Vector2>
                                                {
                                                    new Vector2(ourAttackHigh, .6f),
                                                    new Vector2(ourAttackProportionOfSlots, .4f)
                                                }
                                               );

        // Exposure to the enemy's attack rises as our own defence weakens. NOT flips both the
        // defence-high reading and the fill proportion, so an empty, low-fuel defence circuit
        // pushes both terms toward 1.
        enemyAttackVulnerability = MathX.WeightedAverage(
                                                         new List<Vector2>
                                                         {
                                                             new Vector2(FuzzyMath.NOT(ourDefenceHigh), .6f),
                                                             new Vector2(FuzzyMath.NOT(ourDefenceProportionOfSlots), .4f)
                                                         }
                                                        );

        // Mirrors the block above, scoring how exposed the enemy's defence is to our attack.
        ourAttackVulnerability = MathX.WeightedAverage(
                                                       new List<Vector2>
                                                       {
                                                           new Vector2(FuzzyMath.NOT(enemyDefenceHigh), .6f),
                                                           new Vector2(FuzzyMath.NOT(enemyDefenceProportionOfSlots), .4f)
                                                       }
                                                      );
    }
}
