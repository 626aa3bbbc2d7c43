/// <summary>
/// Name of the animator integer that RBRobotAnimator sets from the attack circuit value.
/// </summary>
public class RBRobotAnimationParameterName
{
    public static string AttackCircuitValue = "AttackCircuitValue";
}
