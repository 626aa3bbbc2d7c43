/// <summary>
/// Lists augment id strings as static fields, grouped by the inline section comments. Ids that come
/// in levels carry a "_N" suffix on a base that matches an AugmentCategory value, such as
/// "strengthAttack_2" under "strengthAttack". Single-level ids such as "axe" or "radar" are the
/// category string itself. AugmentModel sends augmentData.id with its ActivateAugment analytics
/// event.
/// </summary>
public class AugmentId
{
    // beta heart augments
    public static string Disharmony = "disharmony";
    /// <summary>
    /// The heart augment ids in this group carry no level suffix, and none of their strings appears
    /// in AugmentCategory.
    /// </summary>
    public static string Harmony = "harmony";
    public static string AttackHarmony = "attackHarmony";
    public static string DefenceHarmony = "defenceHarmony";
    public static string ReducedUpgrade = "reducedUpgrade";
    public static string ReducedAttackUpgrade = "reducedAttackUpgrade";
    public static string ReducedDefenceUpgrade = "reducedDefenceUpgrade";
    public static string ReducedUberMod = "reducedUberMod";
    public static string FreeHack = "freeHack";
    public static string FreeSwap = "freeSwap";
    public static string FreeGlitch = "freeGlitch";
    public static string FreeLock = "freeLock";
    public static string FreeCash = "freeCash";
    public static string FreeBoost = "freeBoost";
    public static string LuckyAttack = "luckyAttack";
    public static string LuckyDefence = "luckyDefence";
    public static string LuckyHack = "luckyHack";
    public static string LuckySwap = "luckySwap";
    public static string LuckyGlitch = "luckyGlitch";
    public static string LuckyLock = "luckyLock";
    public static string LuckyCash = "luckyCash";
    public static string LuckyEnergy = "luckyEnergy";
    public static string LuckyDamage = "luckyDamage";
    public static string LuckyBoost = "luckyBoost";
    public static string LuckyUberMod = "luckyUberMod";
    // strength
    public static string StrengthAttack_1 = "strengthAttack_1";
    public static string StrengthAttack_2 = "strengthAttack_2";
    public static string StrengthAttack_3 = "strengthAttack_3";
    public static string StrengthDefence_1 = "strengthDefence_1";
    public static string StrengthDefence_2 = "strengthDefence_2";
    public static string StrengthDefence_3 = "strengthDefence_3";
    public static string StrengthBoost_1 = "strengthBoost_1";
    public static string StrengthBoost_2 = "strengthBoost_2";
    public static string StrengthBoost_3 = "strengthBoost_3";
    public static string StrengthHack_1 = "strengthHack_1";
    public static string StrengthHack_2 = "strengthHack_2";
    public static string StrengthHack_3 = "strengthHack_3";
    public static string StrengthGlitch_1 = "strengthGlitch_1";
    public static string StrengthGlitch_2 = "strengthGlitch_2";
    public static string StrengthGlitch_3 = "strengthGlitch_3";
    public static string StrengthCash_1 = "strengthCash_1";
    public static string StrengthCash_2 = "strengthCash_2";
    public static string StrengthCash_3 = "strengthCash_3";
    // short circuit
    public static string AttackShortCircuit_1 = "attackShortCircuit_1";
    public static string AttackShortCircuit_2 = "attackShortCircuit_2";
    public static string AttackShortCircuit_3 = "attackShortCircuit_3";
    public static string DefenceShortCircuit_1 = "defenceShortCircuit_1";
    public static string DefenceShortCircuit_2 = "defenceShortCircuit_2";
    public static string DefenceShortCircuit_3 = "defenceShortCircuit_3";
    // energy
    public static string EnergyEachTurn_1 = "energyEachTurn_1";
    public static string EnergyEachTurn_2 = "energyEachTurn_2";
    // stealth
    public static string AttackStealth = "stealthAttack";
    public static string DefenceStealth = "stealthDefence";
    public static string AugmentStealth = "augmentStealth";
    public static string AntiStealth = "antiStealth";
    // movement
    public static string Axe = "axe";
    public static string Rope = "rope";
    public static string Float = "float";
    public static string IceSkates = "iceSkates";
    public static string Mountaineer = "mountaineer";
    /// <summary>
    /// Heal ids fall under the category "heal", the one category for which AugmentModel.CanCharge
    /// asks the robot whether charging is allowed.
    /// </summary>
    public static string Heal_1 = "heal_1";
    public static string Heal_2 = "heal_2";
    public static string Heal_3 = "heal_3";
    public static string Radar = "radar";
    public static string Beacon = "beacon";
    public static string Balloon = "balloon";
    public static string JetPack = "jetPack";
    public static string Teleport = "teleport";
    public static string FogOfWar_1 = "fogOfWar_1";
    public static string FogOfWar_2 = "fogOfWar_2";
    public static string FogOfWar_3 = "fogOfWar_3";
    // misc
    public static string MoveEnergy_1 = "moveEnergy_1";
    public static string MoveEnergy_2 = "moveEnergy_2";
    /// <summary>
    /// Cash multiplier levels start at _2 and run to _4, so code that builds an id from a level
    /// must not assume a "cashMultiplier_1" exists.
    /// </summary>
    public static string CashMultiplier_2 = "cashMultiplier_2";
    public static string CashMultiplier_3 = "cashMultiplier_3";
    public static string CashMultiplier_4 = "cashMultiplier_4";
    /// <summary>
    /// HeavyBoots, HardHat and DeepClone have no same-named field in AugmentCategory.
    /// </summary>
    public static string HeavyBoots = "heavyBoots";
    public static string HardHat = "hardHat";
    /// <summary>
    /// Gas mask and cloaking each run to four levels (_1 to _4), the most of any id here.
    /// </summary>
    public static string GasMask_1 = "gasMask_1";
    public static string GasMask_2 = "gasMask_2";
    public static string GasMask_3 = "gasMask_3";
    public static string GasMask_4 = "gasMask_4";
    public static string Whirlwind_1 = "whirlwind_1";
    public static string Whirlwind_2 = "whirlwind_2";
    public static string Whirlwind_3 = "whirlwind_3";
    public static string Camouflage = "camouflage";
    public static string AntiCloaking = "antiCloaking";
    public static string Cloaking_1 = "cloaking_1";
    public static string Cloaking_2 = "cloaking_2";
    public static string Cloaking_3 = "cloaking_3";
    public static string Cloaking_4 = "cloaking_4";
    /// <summary>
    /// Torch, like MoveEnergy and EnergyEachTurn, has only two levels.
    /// </summary>
    public static string Torch_1 = "torch_1";
    public static string Torch_2 = "torch_2";
    public static string NightVision = "nightVision";
    public static string LightningConductor = "lightningConductor";
    public static string DeepClone = "deepClone";
    /// <summary>
    /// Vampire has three levels under the "vampire" category string.
    /// </summary>
    public static string Vampire_1 = "vampire_1";
    public static string Vampire_2 = "vampire_2";
    public static string Vampire_3 = "vampire_3";
}
