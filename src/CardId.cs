/*
 * Defines the string id of each card kind as a compile-time constant. The special boost lookups in
 * BattlePanelDatabase and CardViewDatabase use these as switch case labels. RetrieveCardSpriteById
 * repeats the same text as literals, so a value changed here must be changed there too.
 */
using UnityEngine;

public class CardId{
	public const string Hack 	= "hack";
	public const string Glitch 	= "glitch";
	public const string Swap 	= "swap";
	public const string Lock 	= "lock";
	public const string UberHack 	= "uberhack";
	public const string UberGlitch 	= "uberglitch";
	public const string UberSwap 	= "uberswap";
	public const string UberLock 	= "uberlock";
	public const string Energy 	= "energy";
	public const string Damage 	= "damage";
	public const string StandardBoost 	= "standardBoost";
	public const string Cash 	= "cash";
	public const string UpgradeAttack = "upgradeAttack";
	public const string UpgradeDefence 	= "upgradeDefence";
	public const string UpgradeEither 	= "upgradeEither";
	public const string Back 	= "back";
    public const string BoobyTrapBoost = "boobyTrapBoost";
    public const string BoostKiller = "boostKiller";
    public const string DiversionBoost = "diversionBoost";
    public const string BoostX2 = "boostX2";
    public const string DeflectorBoost = "deflectorBoost";
    public const string InverterBoost = "inverterBoost";
    public const string RewireBoost = "rewireBoost";
}
