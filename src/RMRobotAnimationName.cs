/// <summary>
/// State names that RMRobotAnimator plays on the map robot's stealth layer.
/// </summary>
public class RMRobotAnimationName
{
    public static string Damage = "Damage";
    public static string Stealth = "Stealth";
    public static string Normal = "Normal";
    public static string Invisible = "Invisible";
}
