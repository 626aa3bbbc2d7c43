/*
 * Applies a hack to a slot's fuel: the card's fuel is subtracted for an opponent and added
 * otherwise, then clamped to 0 to 5. For example, 2 − 4 gives 0.
 */
using UnityEngine;

public class RBHackManager {
  public RBHackManager() {
  }

  public static int CalculateHackValue(bool isTargetOpponent, int fuelCardValue, int targetSlotFuelValue) {
    int resultFuel;

    if (isTargetOpponent) {
      resultFuel = targetSlotFuelValue - fuelCardValue;
    } else {
      resultFuel = targetSlotFuelValue + fuelCardValue;
    }

    resultFuel = Mathf.Clamp(resultFuel, 0, RBGameProperties.MaxFuelValue);
    return resultFuel;
  }
}
