/// <summary>
/// String keys for the six multiplayer modes, which MPModeOption maps to their presets.
/// </summary>
public class MPModeId
{
	public const string BestOfThree = "BestOfThree";
	public const string BestOfFive = "BestOfFive";
	public const string BareBones = "BareBones";
	public const string CashBonanza = "CashBonanza";
	public const string FastNFurious = "FastNFurious";
	public const string AllForOne = "AllForOne";
}
