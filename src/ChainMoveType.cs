/// <summary>
/// Kind of a battle move for chains: two moves of the same kind in a row build a chain. Invalid
/// moves break a chain and InvalidAndIgnore moves leave it as it is. Invalid comes first, so a move
/// that sets no kind never chains.
/// </summary>
public enum ChainMoveType
{
	Invalid,
	InvalidAndIgnore,
	Boost,
	Cash,
	Combo,
	Damage,
	Energy,
	Glitch,
	Hack,
	Lock,
	Swap,
	Uber,
	UpgradeAttack,
	UpgradeDefence,
	UpgradeEither
}
