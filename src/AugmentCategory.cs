/// <summary>
/// Names augment categories as static string fields, one per kind of augment. AugmentModel compares
/// augmentData.category against them, as with Heal in CanCharge, and passes the category to the
/// audio database to pick the activation sound. Tiered ids in AugmentId are these strings plus a
/// "_N" suffix, e.g. "heal_1" under "heal".
/// </summary>
public class AugmentCategory
{
    public static string StrengthAttack = "strengthAttack";
    public static string StrengthDefence = "strengthDefence";
    public static string StrengthBoost = "strengthBoost";
    public static string StrengthHack = "strengthHack";
    public static string StrengthGlitch = "strengthGlitch";
    public static string StrengthCash = "strengthCash";
    public static string EnergyEachTurn = "energyEachTurn";
    public static string AttackShortCircuit = "attackShortCircuit";
    public static string DefenceShortCircuit = "defenceShortCircuit";
    public static string Axe = "axe";
    public static string Rope = "rope";
    public static string Float = "float";
    public static string IceSkates = "iceSkates";
    public static string Mountaineer = "mountaineer";
    public static string Heal = "heal";
    public static string Radar = "radar";
    public static string Beacon = "beacon";
    public static string Balloon = "balloon";
    public static string JetPack = "jetPack";
    public static string Teleport = "teleport";
    public static string Vampire = "vampire";
    public static string FogOfWar = "fogOfWar";
    public static string MoveEnergy = "moveEnergy";
    public static string CashMultiplier = "cashMultiplier";
    public static string GasMask = "gasMask";
    public static string Whirlwind = "whirlwind";
    public static string Camouflage = "camouflage";
    public static string AntiCloaking = "antiCloaking";
    public static string Cloaking = "cloaking";
    /// <summary>
    /// The field reads AttackStealth but its value is "stealthAttack". Matching goes by the value,
    /// which is the same string AugmentId.AttackStealth holds.
    /// </summary>
    public static string AttackStealth = "stealthAttack";
    public static string DefenceStealth = "stealthDefence";
    public static string Torch = "torch";
    public static string NightVision = "nightVision";
    public static string LightningConductor = "lightningConductor";
}
