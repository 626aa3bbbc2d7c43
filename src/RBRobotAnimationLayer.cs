/// <summary>
/// Animator layer indices for battle robots: base, badge and taunt.
/// </summary>
public class RBRobotAnimationLayer{
    public static int Base = 0;
    public static int Badge = 1;
    public static int Taunt = 2;
}
