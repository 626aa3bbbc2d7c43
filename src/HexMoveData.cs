/// <summary>
/// Pairs a grid coordinate with how that cell is classified for movement: standard, invalid, player
/// or enemy.
/// </summary>
public class HexMoveData {
    public enum Types
	{
        Standard,
        Invalid,
        Player,
        Enemy
    }

    public HexMoveData.Types type;
    public AxCoord hexCoord;

	public HexMoveData(HexMoveData.Types type, AxCoord hexCoord)
	{
		this.type = type;
		this.hexCoord = hexCoord;
    }

}
