/// <summary>
/// What an AI robot on the map moves toward.
/// </summary>
public enum AIMapMoveType
{
	BattleForRobot,
	Diversion,
	Enemy,
	Flee,
	Safety,
	Shop,
	Treasure
}
