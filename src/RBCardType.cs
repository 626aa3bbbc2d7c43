/// <summary>
/// Card kinds stored as short; FuelCell1 to FuelCell5 take the values 0 to 4, so UpgradeEither is
/// 5.
/// </summary>
public enum RBCardType : short
{
	FuelCell1,
	FuelCell2,
	FuelCell3,
	FuelCell4,
	FuelCell5,
	UpgradeEither,
	UpgradeAttack,
	UpgradeDefence,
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
	BoobyTrapBoost,
	BoostKiller,
	BoostX2,
	DeflectorBoost,
	DiversionBoost,
	InverterBoost,
	RewireBoost,
	StandardBoost
}
