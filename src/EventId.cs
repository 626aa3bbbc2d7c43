/// <summary>
/// Holds a flat set of event-name strings, grouped by game area, to use in place of typed literals.
/// Each value spells out its own field name, so a renamed field keeps its old text unless the
/// string is edited too. The members are static fields, not const, so they are read at run time and
/// can't serve as switch case labels.
/// </summary>
public class EventId {
	public static string StartTournament = "StartTournament";
	public static string WinTournament = "WinTournament";
	public static string LoseTournament = "LoseTournament";
	public static string EndTournament = "EndTournament";

	public static string StartArena = "StartArena";
	public static string WinArena = "WinArena";
	public static string LoseArena = "LoseArena";
	public static string EndArena = "EndArena";

	public static string StartBattle = "StartBattle";
	public static string WinBattle = "WinBattle";
	public static string LoseBattle = "LoseBattle";
	/// <summary>
	/// Battle is the only one of the four match groups here with a Draw outcome; the Tournament,
	/// Arena and QuickBattle groups have only Win and Lose.
	/// </summary>
	public static string DrawBattle = "DrawBattle";
	public static string EndBattle = "EndBattle";

	public static string StartQuickBattle = "StartQuickBattle";
	public static string WinQuickBattle = "WinQuickBattle";
	public static string LoseQuickBattle = "LoseQuickBattle";
	public static string EndQuickBattle = "EndQuickBattle";

	public static string Select1PRobot = "Select1PRobot";
	public static string Select2PRobot = "Select2PRobot";

	public static string PurchaseAugment = "PurchaseAugment";
	public static string SellAugment = "SellAugment";
	public static string EquipAugment = "EquipAugment";
	public static string UnequipAugment = "UnequipAugment";
	public static string ActivateAugment = "ActivateAugment";
	public static string WinFromStoryAugment = "WinFromStoryAugment";

	public static string FindSB = "FindSB";
	/// <summary>
	/// DrawSB shares only the word Draw with DrawBattle and DrawToken; equality on strings compares
	/// whole values, so no prefix groups them.
	/// </summary>
	public static string DrawSB = "DrawSB";
	public static string UseSB = "UseSB";
	public static string AttackWithSB = "AttackWithSB";
	public static string AttackWithBoost = "AttackWithBoost";
	public static string AttackWithoutBoost = "AttackWithoutBoost";
	public static string DefendWithSB = "DefendWithSB";
	public static string DefendWithBoost = "DefendWithBoost";
	public static string DefendWithoutBoost = "DefendWithoutBoost";

	public static string UseToken = "UseToken";
	public static string DrawToken = "DrawToken";

	public static string FindParentStoryID = "FindParentStoryID";
	public static string FindChildStoryID = "FindChildStoryID";
	public static string SelectOption = "SelectOption";
	public static string FindStory = "FindStory";
	public static string StoryOutcome = "StoryOutcome";

	public static string GainGold = "GainGold";
	public static string SpendGold = "SpendGold";

	/// <summary>
	/// These and the StartMultiplayerOnline group below are different strings, so a check for
	/// StartOnlineMP never matches StartMultiplayerOnline.
	/// </summary>
	public static string StartOnlineMP = "StartOnlineMP";
	public static string EndOnlineMP = "EndOnlineMP";
	public static string StartMPBattle = "StartMPBattle";
	public static string EndMPBattle = "EndMPBattle";

	public static string StartMultiplayerOnline = "StartMultiplayerOnline";
	public static string ChooseModeOnline = "ChooseModeOnline";
	public static string WaitingForOpponentOnline = "WaitingForOpponentOnline";
	public static string FindOpponentOnline = "FindOpponentOnline";
	public static string CompleteCharacterSelectOnline = "CompleteCharacterSelectOnline";

	/// <summary>
	/// The local set has no Waiting, Find or CompleteCharacterSelect steps like the online set
	/// above.
	/// </summary>
	public static string StartLocalMP = "StartLocalMP";
	public static string EndLocalMP = "EndLocalMP";
	public static string StartMultiplayerLocal = "StartMultiplayerLocal";
	public static string ChooseModeLocal = "ChooseModeLocal";

	/// <summary>
	/// StartMP and EndMP are distinct from the Online and Local variants, so each must be compared
	/// for separately.
	/// </summary>
	public static string StartMP = "StartMP";
	public static string EndMP = "EndMP";
	public static string CompleteCombo = "CompleteCombo";
	/// <summary>
	/// Winner is a noun, unlike the verb-first names elsewhere in the class.
	/// </summary>
	public static string Winner = "Winner";
}
