/// <summary>
/// Turns a move's fuel gain and wastage into fuzzy scores: high gain membership, gain scaled over 0
/// to 10, and low wastage membership.
/// </summary>
public class FuzzyMoveState
{
    public float moveHighGain;
    public float moveGain;
    public float moveLowWastage;

    public FuzzyMoveState(float gain, float wastage)
    {
        moveHighGain   = RobotFuzzyFunctions.FuelGain.GetIsWithin(gain, "high", "veryHigh");
        moveGain       = MathX.Normalize(min: 0, max: 10f, gain);
        moveLowWastage = RobotFuzzyFunctions.FuelWastage.GetMembership(wastage, "low");
    }
}
