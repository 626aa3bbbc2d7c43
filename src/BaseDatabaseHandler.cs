/*
 * Shared base for the classes that walk a fixed list of database files one at a time. Subclasses
 * advance currentFileIndex and read the current entry through CurrentDatabaseFileData.
 * CreateFileName turns an entry into the .txt name that a subclass loads, downloads or maps to a
 * storage slot.
 */
using UnityEngine;

public abstract class BaseDatabaseHandler {

    /// <summary>
    /// Index into databaseFileNames; it must stay below the array length whenever
    /// CurrentDatabaseFileData is read.
    /// </summary>
    protected int currentFileIndex;
    protected ServerFileDownloadHelper downloadHelper;

    /// <summary>
    /// The order of this array is the processing order for every subclass, with TextData first.
    /// </summary>
    protected DatabaseFileData[] databaseFileNames = new DatabaseFileData[] {
        new DatabaseFileData ("TextData", DatabaseFileData.Type.LocalizationInColumn),
        new DatabaseFileData ("NarrativeTextData", DatabaseFileData.Type.LocalizationInFile),
        new DatabaseFileData ("AugmentData", DatabaseFileData.Type.LocalizationInColumn),
        new DatabaseFileData ("MPGameModeData", DatabaseFileData.Type.LocalizationInColumn),
        new DatabaseFileData ("NarrativeData", DatabaseFileData.Type.LocalizationInColumn),
        new DatabaseFileData ("RobotPersonalityData", DatabaseFileData.Type.LocalizationInColumn),
        new DatabaseFileData ("SpeechData", DatabaseFileData.Type.LocalizationInColumn),
        new DatabaseFileData ("TournamentData", DatabaseFileData.Type.LocalizationInColumn),
        new DatabaseFileData ("TournamentDialogueData", DatabaseFileData.Type.LocalizationInColumn),
        new DatabaseFileData ("QuickBattleData", DatabaseFileData.Type.LocalizationInColumn),
        new DatabaseFileData ("TreasureTextData", DatabaseFileData.Type.LocalizationInColumn),
        new DatabaseFileData ("GenericNarrativeData", DatabaseFileData.Type.LocalizationInColumn),
        new DatabaseFileData ("GenericNarrativeOptionData", DatabaseFileData.Type.LocalizationInColumn)
    };

    // -------------------------------------------------------------------------

    protected DatabaseFileData CurrentDatabaseFileData { get { return databaseFileNames [currentFileIndex]; } }

    /// <summary>
    /// LocalizationInFile entries get the current language code appended, so NarrativeTextData with
    /// code fr becomes NarrativeTextData_fr.txt; every other entry is just its name plus .txt.
    /// </summary>
    protected string CreateFileName (DatabaseFileData databaseFileData) {
        if (databaseFileData.type == DatabaseFileData.Type.LocalizationInFile)
            return databaseFileData.name + "_" + MonoSingleton<LocalizedTextDatabase>.Instance.currentLanguage.languageCode + ".txt";

        return databaseFileData.name + ".txt";
    }
}
