/*
 * String ids of the seven special boosts; RBCardFactory lists these ids and maps each one back to
 * a card type.
 */
using UnityEngine;

public class SpecialBoostId
{
	public const string BoobyTrapBoost = "boobyTrapBoost";
	public const string BoostKiller = "boostKiller";
	public const string BoostX2 = "boostX2";
	public const string DeflectorBoost = "deflectorBoost";
	public const string DiversionBoost = "diversionBoost";
	public const string InverterBoost = "inverterBoost";
	public const string RewireBoost = "rewireBoost";
}
