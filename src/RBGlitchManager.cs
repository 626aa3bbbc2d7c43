/*
 * Picks a random new fuel value for a glitched slot: one of 0 to 5 other than the slot's current
 * value. The weights lean towards high values for the player's own robot and towards low values
 * for an enemy robot, more strongly as the card's fuel rises.
 */
using UnityEngine;

public class RBGlitchManager {
  private static float[] ownOffsetList = new float[] { -1.0f, -0.5f, 0.0f, 0.5f, 1.0f };
  private static float[] enemyOffsetList = new float[] { 1.0f, 0.5f, 0.0f, -0.5f, -1.0f };

  public RBGlitchManager() {
  }

  public static int GetGlitchValue(bool isEnemyRobot, int fuelCardValue, int targetSlotFuelValue) {
    int newFuelCardValue = fuelCardValue; //1 - 5
    int[] fuelValueList = CalculateFuelValueList(targetSlotFuelValue); //0 - 5

    double randValue = UnityEngine.Random.Range(0f, 1f);

    double totalProbability = 0;

    for (int i = 0; i < fuelValueList.Length;++i) {
      double offsetOfValue = isEnemyRobot ? enemyOffsetList[i] : ownOffsetList[i]; //-2 < offset < 2
      // Each weight is 0.2 plus offset × card value × 0.025, and the offsets sum to zero. For
      // example, card 4 on your own robot gives 0.1, 0.15, 0.2, 0.25 and 0.3 across the ascending
      // candidates.
      var finalProb = 0.2 + offsetOfValue * newFuelCardValue * RBGameProperties.GlitchProbabilityDifferential;

      // A card value of 1 makes every weight 0.2, so the pick is even.
      if (newFuelCardValue == 1) {
        finalProb = 0.2;
      }
      totalProbability += finalProb;

      if (randValue <= totalProbability) {
        return fuelValueList[i];
      }
    }
    Debug.Log("Something went wrong. Returning: " + fuelValueList[0]);
    // This line is reached only when randValue exceeds the running total, and then the last
    // candidate is returned.
    return fuelValueList[fuelValueList.Length - 1];
  }

  private static int[] CalculateFuelValueList(int fuelValue) {
    int ctr = 0;
    int[] resultList = new int[5];
    // fuelValue must lie in 0 to 5; only then is exactly one of the six values skipped, filling
    // the five slots in ascending order.
    for (int i = 0; i < 6; i++) {
      if (fuelValue != i) {
        resultList[ctr] = i;
        ++ctr;
      }
      
    }

    return resultList;
  }
}
