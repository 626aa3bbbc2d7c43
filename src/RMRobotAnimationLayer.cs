/// <summary>
/// Animator layer indices for map robots: base and stealth.
/// </summary>
public class RMRobotAnimationLayer{
    public static int Base = 0;
    public static int Stealth = 1;            
}
