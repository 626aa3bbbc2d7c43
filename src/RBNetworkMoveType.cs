/// <summary>
/// Move kinds stored as short, running from DrawCard (0) to EndTurn (17).
/// </summary>
public enum RBNetworkMoveType : short
{
	DrawCard,
	Upgrade,
	ReUpgrade,
	Hack,
	Glitch,
	Swap,
	Lock,
	UberHack,
	UberGlitch,
	UberSwap,
	UberLock,
	Cash,
	Energy,
	Damage,
	Attack,
	Boost,
	Combo,
	EndTurn
}
