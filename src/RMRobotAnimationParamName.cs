/// <summary>
/// Animator bool parameters that RMRobotAnimator sets for stealth and invisibility.
/// </summary>
public class RMRobotAnimationParamName
{
    public static string HasStealth = "HasStealth";
    public static string IsInvisible = "IsInvisible";
}
