/// <summary>
/// State names played on a battle robot's animator. Several strings differ from their field names:
/// Idle is "Idle_Intro", and the three Defence fields are "Badge_00" to "Badge_02".
/// </summary>
public class RBRobotAnimationName
{
    public static string AttackComplete = "AttackComplete";
    public static string DefenceComplete = "DefenceComplete";
    public static string Defend = "Defend";
    public static string Damage = "Damage";
    public static string Idle = "Idle_Intro";
    public static string Attack = "Attack_Charge";
    public static string Happy = "Happy";
    public static string Attack_Hit = "Attack_Hit";
    public static string Defence_None = "Badge_00";
    public static string Defence_Low = "Badge_01";
    public static string Defence_High = "Badge_02";
    public static string Taunt_Idle = "Idle";
    public static string Taunt_Talk = "Talk";
}
