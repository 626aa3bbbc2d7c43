/*
 * Defines the fixed table of achievements as static AchievementData entries, each binding a
 * threshold value, an id, a platform id, a trophy index, an unlock type and the StatId string of
 * the stat that drives it. IntegerValue entries that share one stat form tiers that differ only in
 * value. The grouped lists collect those tiers in ascending value order, and AllAchievements
 * gathers every entry. AchievementData is read-only once built, and StatId supplies the stat name
 * strings passed as the last constructor argument.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Has only static members. Every reference such as Achievements.Superbot shares the one instance
/// created when the type initializes, and the grouped lists hold those same instances, so nothing
/// in them is a separate copy.
/// </summary>
public class Achievements
{
    /// <summary>
    /// Arguments in order are value, id, platform id, trophy index, unlock type and stat name. This
    /// BoolValue entry passes 0 as value and has trophy index 1.
    /// </summary>
    public static AchievementData TestYourMetal = new AchievementData(0, "TestYourMetal", "ACHIEVEMENT_ID_01", 1, UnlockType.BoolValue, StatId.PlayOnlineMultiplayer);
    /// <summary>
    /// The first four BoolValue entries carry trophy indices 1 to 4 in declaration order; the
    /// numbering continues through the Integer tiers below.
    /// </summary>
    public static AchievementData OutOfTheFryingPan = new AchievementData(0, "OutOfTheFryingPan", "ACHIEVEMENT_ID_02", 2, UnlockType.BoolValue, StatId.CompleteTutorial);
    public static AchievementData PoweringUp = new AchievementData(0, "PoweringUp", "ACHIEVEMENT_ID_03", 3, UnlockType.BoolValue, StatId.FirstSuccesfulAttack);
    public static AchievementData DidntBreakASweat = new AchievementData(0, "DidntBreakASweat", "ACHIEVEMENT_ID_04", 4, UnlockType.BoolValue, StatId.WinFirstBattle);
    /// <summary>
    /// The only entry on the MultiplayerBattles stat, with value 10. It belongs to none of the
    /// grouped lists, so code that walks those lists never reaches it.
    /// </summary>
    public static AchievementData WhosNext = new AchievementData(10, "WhosNext", "ACHIEVEMENT_ID_05", 5, UnlockType.IntegerValue, StatId.MultiplayerBattles);
    /// <summary>
    /// NotBadBot through Superbot all read the Rank stat and step value by 10, from 10 up to 50.
    /// ReachedRankAchievementList holds all five in that ascending order.
    /// </summary>
    public static AchievementData NotBadBot = new AchievementData(10, "NotBadBot", "ACHIEVEMENT_ID_06", 6, UnlockType.IntegerValue, StatId.Rank);
    /// <summary>
    /// Trophy index 0 is shared by 30 entries, this one included, so trophyIndex alone cannot tell
    /// those entries apart. Id is distinct for every entry in the table.
    /// </summary>
    public static AchievementData BudgetBot = new AchievementData(20, "BudgetBot", "ACHIEVEMENT_ID_07", 0, UnlockType.IntegerValue, StatId.Rank);
    public static AchievementData ShinyBot = new AchievementData(30, "ShinyBot", "ACHIEVEMENT_ID_08", 7, UnlockType.IntegerValue, StatId.Rank);
    public static AchievementData PremiumBot = new AchievementData(40, "PremiumBot", "ACHIEVEMENT_ID_09", 0, UnlockType.IntegerValue, StatId.Rank);
    public static AchievementData Superbot = new AchievementData(50, "Superbot", "ACHIEVEMENT_ID_10", 8, UnlockType.IntegerValue, StatId.Rank);
    /// <summary>
    /// Eight tiers on CompletedTournament with values 1 to 8, one apart. Only GettingGoing,
    /// EsteemedCombatant and InsaneMaster carry nonzero trophy indices (9, 10 and 11).
    /// </summary>
    public static AchievementData GettingGoing = new AchievementData(1, "GettingGoing", "ACHIEVEMENT_ID_11", 9, UnlockType.IntegerValue, StatId.CompletedTournament);
    public static AchievementData Trainee = new AchievementData(2, "Trainee", "ACHIEVEMENT_ID_12", 0, UnlockType.IntegerValue, StatId.CompletedTournament);
    public static AchievementData CombatUnit = new AchievementData(3, "CombatUnit", "ACHIEVEMENT_ID_13", 0, UnlockType.IntegerValue, StatId.CompletedTournament);
    public static AchievementData ExperiencedFighter = new AchievementData(4, "ExperiencedFighter", "ACHIEVEMENT_ID_14", 0, UnlockType.IntegerValue, StatId.CompletedTournament);
    public static AchievementData EsteemedCombatant = new AchievementData(5, "EsteemedCombatant", "ACHIEVEMENT_ID_15", 10, UnlockType.IntegerValue, StatId.CompletedTournament);
    public static AchievementData PowerfulParticipant = new AchievementData(6, "PowerfulParticipant", "ACHIEVEMENT_ID_16", 0, UnlockType.IntegerValue, StatId.CompletedTournament);
    public static AchievementData CombatVeteran = new AchievementData(7, "CombatVeteran", "ACHIEVEMENT_ID_17", 0, UnlockType.IntegerValue, StatId.CompletedTournament);
    public static AchievementData InsaneMaster = new AchievementData(8, "InsaneMaster", "ACHIEVEMENT_ID_18", 11, UnlockType.IntegerValue, StatId.CompletedTournament);
    /// <summary>
    /// This entry and RoboSlayer are BoolValue entries on their own stats and belong to no grouped
    /// list. Their trophy indices, 46 and 47, are the highest in the table even though they are
    /// declared this early.
    /// </summary>
    public static AchievementData QuickBattleMaster = new AchievementData(0, "QuickBattleMaster", "ACHIEVEMENT_ID_74", 46, UnlockType.BoolValue, StatId.CompletedQuickBattle);
    public static AchievementData RoboSlayer = new AchievementData(0, "RoboSlayer", string.Empty, 47, UnlockType.BoolValue, StatId.CompletedDeadlyMode);
    /// <summary>
    /// Star tiers use values 5, 10 and 24, so the gaps between tiers are uneven.
    /// GainedStarsAchievementList keeps them in ascending order.
    /// </summary>
    public static AchievementData Decorated = new AchievementData(5, "Decorated", "ACHIEVEMENT_ID_19", 12, UnlockType.IntegerValue, StatId.TournamentStars);
    public static AchievementData MedalsOfHonor = new AchievementData(10, "MedalsOfHonor", "ACHIEVEMENT_ID_20", 13, UnlockType.IntegerValue, StatId.TournamentStars);
    public static AchievementData StarSpangled = new AchievementData(24, "StarSpangled", "ACHIEVEMENT_ID_21", 14, UnlockType.IntegerValue, StatId.TournamentStars);
    /// <summary>
    /// Treasure tiers are 20, 50 and 100. Only the top tier has a nonzero trophy index (15).
    /// </summary>
    public static AchievementData OneBotsTrash = new AchievementData(20, "OneBotsTrash", "ACHIEVEMENT_ID_22", 0, UnlockType.IntegerValue, StatId.Treasures);
    public static AchievementData ScrapStockpiler = new AchievementData(50, "ScrapStockpiler", "ACHIEVEMENT_ID_23", 0, UnlockType.IntegerValue, StatId.Treasures);
    public static AchievementData SponsoredByCombatCatalyst = new AchievementData(100, "SponsoredByCombatCatalyst", "ACHIEVEMENT_ID_24", 15, UnlockType.IntegerValue, StatId.Treasures);
    /// <summary>
    /// Augment purchase tiers are 10, 25 and 50, with only the middle tier, Upgraded, holding a
    /// nonzero trophy index (16).
    /// </summary>
    public static AchievementData Buffed = new AchievementData(10, "Buffed", "ACHIEVEMENT_ID_25", 0, UnlockType.IntegerValue, StatId.PurchasedAugments);
    public static AchievementData Upgraded = new AchievementData(25, "Upgraded", "ACHIEVEMENT_ID_26", 16, UnlockType.IntegerValue, StatId.PurchasedAugments);
    public static AchievementData ArmedToTheTeeth = new AchievementData(50, "ArmedToTheTeeth", "ACHIEVEMENT_ID_27", 0, UnlockType.IntegerValue, StatId.PurchasedAugments);
    /// <summary>
    /// Five tiers on WonBattles: 10, 25, 50, 100 and 200. TrueTactician, the fourth, is the only
    /// one with a trophy index (17).
    /// </summary>
    public static AchievementData NotEvenAScratch = new AchievementData(10, "NotEvenAScratch", "ACHIEVEMENT_ID_28", 0, UnlockType.IntegerValue, StatId.WonBattles);
    public static AchievementData SeenAPunchOrTwo = new AchievementData(25, "SeenAPunchOrTwo", "ACHIEVEMENT_ID_29", 0, UnlockType.IntegerValue, StatId.WonBattles);
    public static AchievementData BlackBelt = new AchievementData(50, "BlackBelt", "ACHIEVEMENT_ID_30", 0, UnlockType.IntegerValue, StatId.WonBattles);
    public static AchievementData TrueTactician = new AchievementData(100, "TrueTactician", "ACHIEVEMENT_ID_31", 17, UnlockType.IntegerValue, StatId.WonBattles);
    public static AchievementData TheArtOfWar = new AchievementData(200, "TheArtOfWar", "ACHIEVEMENT_ID_32", 0, UnlockType.IntegerValue, StatId.WonBattles);
    /// <summary>
    /// Cash tiers are 5000, 15000 and 30000, the largest values in the table; BigBucks holds trophy
    /// index 18.
    /// </summary>
    public static AchievementData PocketMoney = new AchievementData(5000, "PocketMoney", "ACHIEVEMENT_ID_33", 0, UnlockType.IntegerValue, StatId.Cash);
    public static AchievementData EveryPenny = new AchievementData(15000, "EveryPenny", "ACHIEVEMENT_ID_34", 0, UnlockType.IntegerValue, StatId.Cash);
    public static AchievementData BigBucks = new AchievementData(30000, "BigBucks", "ACHIEVEMENT_ID_35", 18, UnlockType.IntegerValue, StatId.Cash);
    /// <summary>
    /// SwapMaster through ComboMaster are single tiers of 50, each on its own stat, and none of
    /// them appears in a grouped list.
    /// </summary>
    public static AchievementData SwapMaster = new AchievementData(50, "SwapMaster", "ACHIEVEMENT_ID_36", 0, UnlockType.IntegerValue, StatId.Swaps);
    public static AchievementData HackMaster = new AchievementData(50, "HackMaster", "ACHIEVEMENT_ID_37", 0, UnlockType.IntegerValue, StatId.Hacks);
    public static AchievementData GlitchMaster = new AchievementData(50, "GlitchMaster", "ACHIEVEMENT_ID_38", 0, UnlockType.IntegerValue, StatId.Glitches);
    public static AchievementData LockMaster = new AchievementData(50, "LockMaster", "ACHIEVEMENT_ID_39", 0, UnlockType.IntegerValue, StatId.Locks);
    public static AchievementData ComboMaster = new AchievementData(50, "ComboMaster", "ACHIEVEMENT_ID_40", 0, UnlockType.IntegerValue, StatId.Combos);
    /// <summary>
    /// From here on every entry is BoolValue. Most pass 0 as value, with the exceptions noted at
    /// FullyLoaded.
    /// </summary>
    public static AchievementData CloseShave = new AchievementData(0, "CloseShave", "ACHIEVEMENT_ID_41", 19, UnlockType.BoolValue, StatId.WinTournamentWith1LifeLeft);
    public static AchievementData WasntEvenClose = new AchievementData(0, "WasntEvenClose", "ACHIEVEMENT_ID_42", 20, UnlockType.BoolValue, StatId.RestoreHealthFrom1InShop);
    public static AchievementData CloudAndClear = new AchievementData(0, "CloudAndClear", "ACHIEVEMENT_ID_43", 21, UnlockType.BoolValue, StatId.LeftAcidCloudWith1Life);
    /// <summary>
    /// FullHouse, HealthKick and FullCapacity take their stat from StatId's static, non-const
    /// fields. The string is copied into the entry when Achievements initializes, so a later
    /// reassignment of those fields does not reach these entries.
    /// </summary>
    public static AchievementData FullHouse = new AchievementData(0, "FullHouse", "ACHIEVEMENT_ID_44", 22, UnlockType.BoolValue, StatId.UnlockAllRobots);
    public static AchievementData HealthKick = new AchievementData(0, "HealthKick", "ACHIEVEMENT_ID_45", 0, UnlockType.BoolValue, StatId.UpgradeToMaxHealth);
    public static AchievementData FullCapacity = new AchievementData(0, "FullCapacity", "ACHIEVEMENT_ID_46", 0, UnlockType.BoolValue, StatId.UpgradeToMaxSlots);
    public static AchievementData CalmMind = new AchievementData(0, "CalmMind", "ACHIEVEMENT_ID_47", 23, UnlockType.BoolValue, StatId.AttackWithHarmony);
    public static AchievementData ImpenetrableMind = new AchievementData(0, "ImpenetrableMind", "ACHIEVEMENT_ID_48", 0, UnlockType.BoolValue, StatId.DefendWithHarmony);
    public static AchievementData TimeSaver = new AchievementData(0, "TimeSaver", "ACHIEVEMENT_ID_49", 0, UnlockType.BoolValue, StatId.UseTeleport);
    public static AchievementData IronMan = new AchievementData(0, "IronMan", "ACHIEVEMENT_ID_50", 0, UnlockType.BoolValue, StatId.UseJetPack);
    public static AchievementData BeginnersLuck = new AchievementData(0, "BeginnersLuck", "ACHIEVEMENT_ID_51", 0, UnlockType.BoolValue, StatId.UseLuckyAugment);
    /// <summary>
    /// StatId.UseCamouflageAugment holds the string UseStealthAugment. This entry's xboxLiveStatId
    /// is therefore that string, not the field name.
    /// </summary>
    public static AchievementData NowYouSeeMe = new AchievementData(0, "NowYouSeeMe", "ACHIEVEMENT_ID_52", 24, UnlockType.BoolValue, StatId.UseCamouflageAugment);
    public static AchievementData Gains = new AchievementData(0, "Gains", "ACHIEVEMENT_ID_53", 25, UnlockType.BoolValue, StatId.UseStrengthIncreaseAugment);
    public static AchievementData FreshAir = new AchievementData(0, "FreshAir", "ACHIEVEMENT_ID_54", 26, UnlockType.BoolValue, StatId.UseGasMask);
    public static AchievementData Electrifying = new AchievementData(0, "Electrifying", "ACHIEVEMENT_ID_55", 27, UnlockType.BoolValue, StatId.UseLightningConductor);
    public static AchievementData HoistWithTheirOwnPetard = new AchievementData(0, "HoistWithTheirOwnPetard", "ACHIEVEMENT_ID_56", 28, UnlockType.BoolValue, StatId.KillEnemyWithDeflector);
    public static AchievementData RightBackAtYou = new AchievementData(0, "RightBackAtYou", "ACHIEVEMENT_ID_57", 0, UnlockType.BoolValue, StatId.WinAttackWithDeflector);
    public static AchievementData YouActivatedMyTrapCard = new AchievementData(0, "YouActivatedMyTrapCard", "ACHIEVEMENT_ID_58", 29, UnlockType.BoolValue, StatId.KillEnemyWithBoobyTrap);
    public static AchievementData OverHere = new AchievementData(0, "OverHere", "ACHIEVEMENT_ID_59", 30, UnlockType.BoolValue, StatId.CauseDiversion);
    public static AchievementData TheTurnAround = new AchievementData(0, "TheTurnAround", "ACHIEVEMENT_ID_60", 31, UnlockType.BoolValue, StatId.KillEnemyWithInverter);
    public static AchievementData AdvancedTactics = new AchievementData(0, "AdvancedTactics", "ACHIEVEMENT_ID_61", 0, UnlockType.BoolValue, StatId.UseInverter);
    /// <summary>
    /// Some BoolValue entries carry a nonzero value that matches a figure in their stat's name: 15
    /// here (10 attack plus 5 boost), then 1000 for MegaBling, 2 for WindUp, 3 for FastAction, 25
    /// for TotalAnnihalation and 5 for FullyCharged.
    /// </summary>
    public static AchievementData FullyLoaded = new AchievementData(15, "FullyLoaded", "ACHIEVEMENT_ID_62", 32, UnlockType.BoolValue, StatId.AttackWith10AttackAnd5Boost);
    public static AchievementData InstaKiller = new AchievementData(0, "InstaKiller", "ACHIEVEMENT_ID_63", 33, UnlockType.BoolValue, StatId.KillAnEnemyWithADamageToken);
    public static AchievementData MegaBling = new AchievementData(1000, "MegaBling", "ACHIEVEMENT_ID_64", 34, UnlockType.BoolValue, StatId.Earn1000CashWithASingleCashToken);
    public static AchievementData WorthIt = new AchievementData(0, "WorthIt", "ACHIEVEMENT_ID_65", 35, UnlockType.BoolValue, StatId.CollectTreasureInRing);
    public static AchievementData Peacenik = new AchievementData(0, "Peacenik", "ACHIEVEMENT_ID_66", 36, UnlockType.BoolValue, StatId.CompleteArenaWithNoKilling);
    public static AchievementData WindUp = new AchievementData(2, "WindUp", "ACHIEVEMENT_ID_67", 37, UnlockType.BoolValue, StatId.Kill2RobotsWithWhirlwind);
    public static AchievementData Sneaky = new AchievementData(0, "Sneaky", "ACHIEVEMENT_ID_68", 38, UnlockType.BoolValue, StatId.EludeGuardWithCloaking);
    public static AchievementData OutOfStock = new AchievementData(0, "OutOfStock", "ACHIEVEMENT_ID_69", 39, UnlockType.BoolValue, StatId.BuyAllAugmentsFromShop);
    public static AchievementData FastAction = new AchievementData(3, "FastAction", "ACHIEVEMENT_ID_70", 40, UnlockType.BoolValue, StatId.WinBattleIn3Turns);
    public static AchievementData TotalAnnihalation = new AchievementData(25, "TotalAnnihalation", "ACHIEVEMENT_ID_71", 41, UnlockType.BoolValue, StatId.Perform25ValueAttack);
    public static AchievementData LuckyBreeze = new AchievementData(0, "LuckyBreeze", "ACHIEVEMENT_ID_72", 42, UnlockType.BoolValue, StatId.UseBalloonAndLandOnTreasure);
    public static AchievementData FullyCharged = new AchievementData(5, "FullyCharged", "ACHIEVEMENT_ID_73", 43, UnlockType.BoolValue, StatId.BattleWith5FuelAttackTokens);
    public static AchievementData Revengeance = new AchievementData(0, "Revengeance", "ACHIEVEMENT_ID_74", 44, UnlockType.BoolValue, StatId.KillAllArchEnemyIn3ArenaTournament);
    public static AchievementData Harmonious = new AchievementData(0, "Harmonious", "ACHIEVEMENT_ID_75", 45, UnlockType.BoolValue, StatId.AttackInHarmonyAfterRewire);
    /// <summary>
    /// The grouped lists and AllAchievements sit below the entries because static field
    /// initializers run in textual order. If they were placed above the entries, they would capture
    /// null for every element.
    /// </summary>
    public static List<AchievementData> ReachedRankAchievementList = new List<AchievementData> { NotBadBot, BudgetBot, ShinyBot, PremiumBot, Superbot };
    /// <summary>
    /// Tournament tiers are listed with values 1 through 8 in order, so a list index i holds the
    /// tier with value i + 1.
    /// </summary>
    public static List<AchievementData> CompletedTournamentAchievementList = new List<AchievementData> { GettingGoing, Trainee, CombatUnit, ExperiencedFighter, EsteemedCombatant, PowerfulParticipant, CombatVeteran, InsaneMaster };
    public static List<AchievementData> GainedStarsAchievementList = new List<AchievementData> { Decorated, MedalsOfHonor, StarSpangled };
    public static List<AchievementData> PickedTreasureAchievementList = new List<AchievementData> { OneBotsTrash, ScrapStockpiler, SponsoredByCombatCatalyst };
    public static List<AchievementData> PurchasedAugmentAchievementList = new List<AchievementData> { Buffed, Upgraded, ArmedToTheTeeth };
    /// <summary>
    /// Each grouped list holds the tiers of one stat only, ordered so that value rises with list
    /// index.
    /// </summary>
    public static List<AchievementData> WonBattlesAchievementList = new List<AchievementData> { NotEvenAScratch, SeenAPunchOrTwo, BlackBelt, TrueTactician, TheArtOfWar };
    public static List<AchievementData> GainedCashAchievementList = new List<AchievementData> { PocketMoney, EveryPenny, BigBucks };

    /// <summary>
    /// Repeats every entry above, 77 in all, in declaration order. A new entry is absent from this
    /// list unless it is also added here.
    /// </summary>
    public static List<AchievementData> AllAchievements = new List<AchievementData>
    {
        TestYourMetal,
        OutOfTheFryingPan,
        PoweringUp,
        DidntBreakASweat,
        WhosNext,
        NotBadBot,
        BudgetBot,
        ShinyBot,
        PremiumBot,
        Superbot,
        GettingGoing,
        Trainee,
        CombatUnit,
        ExperiencedFighter,
        EsteemedCombatant,
        PowerfulParticipant,
        CombatVeteran,
        InsaneMaster,
        QuickBattleMaster,
        RoboSlayer,
        Decorated,
        MedalsOfHonor,
        StarSpangled,
        OneBotsTrash,
        ScrapStockpiler,
        SponsoredByCombatCatalyst,
        Buffed,
        Upgraded,
        ArmedToTheTeeth,
        NotEvenAScratch,
        SeenAPunchOrTwo,
        BlackBelt,
        TrueTactician,
        TheArtOfWar,
        PocketMoney,
        EveryPenny,
        BigBucks,
        SwapMaster,
        HackMaster,
        GlitchMaster,
        LockMaster,
        ComboMaster,
        CloseShave,
        WasntEvenClose,
        CloudAndClear,
        FullHouse,
        HealthKick,
        FullCapacity,
        CalmMind,
        ImpenetrableMind,
        TimeSaver,
        IronMan,
        BeginnersLuck,
        NowYouSeeMe,
        Gains,
        FreshAir,
        Electrifying,
        HoistWithTheirOwnPetard,
        RightBackAtYou,
        YouActivatedMyTrapCard,
        OverHere,
        TheTurnAround,
        AdvancedTactics,
        FullyLoaded,
        InstaKiller,
        MegaBling,
        WorthIt,
        Peacenik,
        WindUp,
        Sneaky,
        OutOfStock,
        FastAction,
        TotalAnnihalation,
        LuckyBreeze,
        FullyCharged,
        Revengeance,
        Harmonious
    };
}

/// <summary>
/// One achievement's data. The public properties have private setters and are assigned only in the
/// constructor, so an entry cannot change after the table is built.
/// </summary>
public class AchievementData
{
    private string standardId;
    private string androidId;

    /// <summary>
    /// Stores each argument as given, without checks. The last parameter receives a StatId string
    /// in every entry of the table.
    /// </summary>
    public AchievementData(int value, string standardId, string androidId, int trophyIndex, UnlockType unlockType, string xboxLiveStatId)
    {
        this.value = value;
        this.standardId = standardId;
        this.androidId = androidId;
        this.trophyIndex = trophyIndex;
        this.unlockType = unlockType;
        this.xboxLiveStatId = xboxLiveStatId;
    }

	/// <summary>
	/// Across the table, nonzero indices 1 to 47 each occur exactly once, and every other entry
	/// uses 0.
	/// </summary>
	public int trophyIndex { get; private set; }
    public string xboxLiveStatId { get; private set; }
    /// <summary>
    /// For IntegerValue entries, this is the tier figure for the linked stat, such as 50 for
    /// Superbot. For most BoolValue entries it is 0.
    /// </summary>
    public int value { get; private set; }
    public UnlockType unlockType { get; private set; }

    /// <summary>
    /// In the table, standardId always equals the entry's field name, for example "Superbot".
    /// </summary>
    public string Id => standardId;
}

/// <summary>
/// Stat name strings handed to AchievementData. The const members can serve as switch case labels;
/// the three static fields at the end cannot.
/// </summary>
public class StatId
{
    public const string Cash = "Cash";
    public const string Combos = "Combos";
    public const string CompletedTournament = "CompletedTournament";
    public const string Swaps = "Swaps";
    public const string Glitches = "Glitches";
    public const string Hacks = "Hacks";
    public const string Locks = "Locks";
    public const string MultiplayerBattles = "MultiplayerBattles";
    public const string PurchasedAugments = "PurchasedAugments";
    public const string Rank = "Rank";
    public const string TournamentStars = "TournamentStars";
    public const string Treasures = "Treasures";
    public const string WonBattles = "WonBattles";
    public const string Overkill = "Overkill";
    public const string RankStars = "RankStars";
    public const string PlayOnlineMultiplayer = "PlayOnlineMultiplayer";
    public const string CompleteTutorial = "CompleteTutorial";
    public const string FirstSuccesfulAttack = "FirstSuccesfulAttack";
    public const string WinFirstBattle = "WinFirstBattle";
    public const string WinTournamentWith1LifeLeft = "WinTournamentWith1LifeLeft";
    public const string RestoreHealthFrom1InShop = "RestoreHealthFrom1InShop";
    /// <summary>
    /// The string ends in an extra B and so differs from the field name. Anything that matches
    /// stats by string has to use this value.
    /// </summary>
    public const string LeftAcidCloudWith1Life = "LeftAcidCloudWith1LifeB";
    public const string CompletedQuickBattle = "CompletedQuickBattle";
    public const string CompletedDeadlyMode = "CompletedDeadlyMode";
    public const string AttackWithHarmony = "AttackWithHarmony";
    public const string DefendWithHarmony = "DefendWithHarmony";
    public const string UseTeleport = "UseTeleport";
    public const string UseJetPack = "UseJetPack";
    public const string UseLuckyAugment = "UseLuckyAugment";
    /// <summary>
    /// The value names a stealth augment while the field says camouflage. Code comparing against
    /// stat strings must use the value.
    /// </summary>
    public const string UseCamouflageAugment = "UseStealthAugment";
    public const string UseStrengthIncreaseAugment = "UseStrengthIncreaseAugment";
    public const string UseGasMask = "UseGasMask";
    public const string UseLightningConductor = "UseLightningConductor";
    public const string KillEnemyWithDeflector = "KillEnemyWithDeflector";
    public const string WinAttackWithDeflector = "WinAttackWithDeflector";
    public const string KillEnemyWithBoobyTrap = "KillEnemyWithBoobyTrap";
    public const string CauseDiversion = "CauseDiversion";
    public const string KillEnemyWithInverter = "KillEnemyWithInverter";
    public const string UseInverter = "UseInverter";
    public const string AttackWith10AttackAnd5Boost = "AttackWith10AttackAnd5Boost";
    public const string KillAnEnemyWithADamageToken = "KillAnEnemyWithADamageToken";
    public const string Earn1000CashWithASingleCashToken = "Earn1000CashWithASingleCashToken";
    public const string CollectTreasureInRing = "CollectTreasureInRing";
    public const string CompleteArenaWithNoKilling = "CompleteArenaWithNoKilling";
    public const string Kill2RobotsWithWhirlwind = "Kill2RobotsWithWhirlwind";
    public const string EludeGuardWithCloaking = "EludeGuardWithCloaking";
    public const string BuyAllAugmentsFromShop = "BuyAllAugmentsFromShop";
    public const string WinBattleIn3Turns = "WinBattleIn3Turns";
    public const string Perform25ValueAttack = "Perform25ValueAttack";
    public const string UseBalloonAndLandOnTreasure = "UseBalloonAndLandOnTreasure";
    public const string BattleWith5FuelAttackTokens = "BattleWith5FuelAttackTokens";
    public const string KillAllArchEnemyIn3ArenaTournament = "KillAllArchEnemyIn3ArenaTournament";
    public const string AttackInHarmonyAfterRewire = "AttackInHarmonyAfterRewire";

    /// <summary>
    /// These are static rather than const, so they can be reassigned at runtime. Entries that
    /// copied them at initialization keep the old string.
    /// </summary>
    public static string UnlockAllRobots = "UnlockAllRobots";
    public static string UpgradeToMaxHealth = "UpgradeToMaxHealth";
    public static string UpgradeToMaxSlots = "UpgradeToMaxSlots";
}
