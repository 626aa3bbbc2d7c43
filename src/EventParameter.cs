/*
 * Two holders of string constants for event parameters: EventParameterId supplies parameter names
 * and EventParameterValue supplies values, grouped by the comments. Each Id string equals its
 * field name. Each Value string equals its field name with any Type or Source prefix dropped, so
 * TypeGainCash is GainCash and SourceBuyFlee is BuyFlee. The fields are static strings rather than
 * const, so their values are read at runtime.
 */
using UnityEngine;

public class EventParameterId : System.Object {
    //Tournament
    public static string TournamentIndex = "TournamentIndex";
    public static string TournamentCount = "TournamentCount";

    //Arena
    public static string ArenaIndex = "ArenaIndex";
    public static string ArenaCount = "ArenaCount";
    public static string BattleCount = "BattleCount";

    public static string RobotID = "RobotID";
    public static string AugmentID = "AugmentID";
    public static string SpecialBoostID = "SpecialBoostID";

    public static string FuelValue = "FuelValue";
    public static string StoryID = "StoryID";
    public static string Value = "Value";
    public static string Life = "Life";

    /// <summary>
    /// The P1 and P2 prefixes keep the two players' wins and cash apart inside the same event.
    /// </summary>
    public static string P1BattlesWon = "P1BattlesWon";
    public static string P2BattlesWon = "P2BattlesWon";
    public static string Cash = "Cash";
    public static string P1Cash = "P1Cash";
    public static string P2Cash = "P2Cash";

    public static string OptionID = "OptionID";

    //Quick Battle
    public static string QuickBattleIndex = "QuickBattleIndex";
    public static string PlayMode = "PlayMode";
    public static string NoBattles = "NoBattles";
    public static string Rank = "Rank";

    //Tournament Match
    public static string Stars = "Stars";
    public static string Type = "Type";
    public static string Outcome = "Outcome";
    public static string ArenaBattleNo = "ArenaBattleNo";
    public static string TokenId = "TokenId";
    public static string Source = "Source";
    public static string FromToken = "FromToken";
    public static string ToToken = "ToToken";
    public static string ResultToken = "ResultToken";


    public static string Player = "Player";

}

public class EventParameterValue : System.Object {
    //tokens
    public static string TypeLocalMP = "LocalMP";
    public static string TypeOnlineMP = "OnlineMP";
    public static string Turn1Player = "Turn1Player";
    public static string Turn2Player = "Turn2Player";

    public static string TypeGainCash = "GainCash";
    public static string TypeLoseCash = "LoseCash";

    public static string TypeGainHealth = "GainHealth";
    public static string TypeLoseHealth = "LoseHealth";

    public static string TypeGainAugment = "GainAugment";
    public static string TypeLoseAugment = "LoseAugment";

    public static string TypeExtraTurn = "ExtraTurn";

    /// <summary>
    /// Source values run in three groups: ways of gaining cash here, purchases from BuyHealth on,
    /// and losses from NarrativeLoseGold on.
    /// </summary>
    public static string SourceNarrativeGainGold = "NarrativeGainGold";
    public static string SourceFindGold = "FindGold";
    public static string SourceSellAugment = "SellAugment";
    public static string SourceTokenGold = "TokenGold";
    public static string SourceDamageGold = "DamageGold";
    public static string SourceOverkillGold = "OverkillGold";
    public static string SourceChainGold = "ChainGold";
    public static string SourceArchEnemyGold = "ArchEnemyGold";

    public static string SourceBuyHealth = "BuyHealth";
    public static string SourceBuyHealthCapacity = "BuyHealthCapacity";
    public static string SourceBuyAugmentSlot = "BuyAugmentSlot";
    public static string SourceBuyAugment = "BuyAugment";

    public static string SourceNarrativeLoseGold = "NarrativeLoseGold";
    public static string SourceBuyFlee = "BuyFlee";
}
