/*
 * String constants naming the databases; because they are const, each value is copied into calling
 * code at compile time, so changing one takes effect only after callers are rebuilt.
 */
using UnityEngine;

/// <summary>
/// Each value equals its own field name, so nameof on a field yields the same string as the field's
/// value.
/// </summary>
public static class DatabaseName {
	public const string AugmentData = "AugmentData";
	public const string MPGameModeData = "MPGameModeData";
	public const string RobotPersonalityData = "RobotPersonalityData";
	public const string SpeechData = "SpeechData";
	public const string TextData = "TextData";
	public const string TournamentData = "TournamentData";
	public const string TournamentDialogueData = "TournamentDialogueData";
	public const string QuickBattleData = "QuickBattleData";
	public const string TreasureTextData = "TreasureTextData";
    public const string NarrativeData = "NarrativeData";
	public const string NarrativeTextData = "NarrativeTextData";
	public const string GenericNarrativeData = "GenericNarrativeData";
	public const string GenericNarrativeOptionData = "GenericNarrativeOptionData";
}
