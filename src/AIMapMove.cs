/// <summary>
/// Class responsible for holding target move data (e.g. target hexCoord and target weight)
/// </summary>
public class AIMapMove
{
    /// <summary>
    /// Hex the robot moves toward; for enemy moves this is a neighbour of the enemy, not the
    /// enemy's own hex.
    /// </summary>
    public AxCoord targetCoord;
	public RMRobot targetRobot;      // for enemies only
	public float weight;
    public AIMapMoveType type;
	public string augmentIdToUse;

	public AIMapMove() {}
}
