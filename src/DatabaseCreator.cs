/*
 * Builds every in-game database from its text file, strictly one file at a time. CreateDatabases
 * asks the download helper for the first file, and HandleOnLoadComplete decrypts it when needed
 * and starts a parsing coroutine. When that coroutine ends, HandleCreationComplete advances
 * currentFileIndex and requests the next file. After the last file it raises OnCreationComplete
 * and detaches from the helper. Because the index only moves after parsing,
 * CurrentDatabaseFileData always names the file whose content is being handled.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class DatabaseCreator : BaseDatabaseHandler {

    /// <summary>
    /// Raised once, after the final file is parsed and before the load handler is detached.
    /// </summary>
    public event Action OnCreationComplete;

    private bool forceLoadFromStreamingAssetsPath;

    public const int NumEntriesParsedPerFrame = 3;

    // -------------------------------------------------------------------------

    public void CreateDatabases (bool forceLoadFromStreamingAssetsPath = false) {
        currentFileIndex = 0;

        // This is only true for DatabaseUpdaterMenu DEBUG reasons, if false the encrypted files within StreamingAssets will not be loaded
        // even if they exist.
        this.forceLoadFromStreamingAssetsPath = forceLoadFromStreamingAssetsPath;
        // Each run gets a fresh helper, so the handler is attached exactly once to the helper that
        // this run uses.
        downloadHelper = new ServerFileDownloadHelper ();
        downloadHelper.OnLoadComplete += HandleOnLoadComplete;

        var fileName = CreateFileName (CurrentDatabaseFileData);
        downloadHelper.LoadFileFromPersistentDatapath (fileName, forceLoadFromStreamingAssetsPath);
    }

    void HandleOnLoadComplete (WWW wwwFile, bool isEncrypted) {
        string fileContent;
        if (isEncrypted)
            fileContent = StringCipher.Decrypt (wwwFile.text);
        else
            fileContent = wwwFile.text;
        
        // The coroutine runs on the MonoBehaviourProxy singleton because this class is not a
        // MonoBehaviour and cannot start coroutines itself.
        MonoSingleton<MonoBehaviourProxy>.Instance.StartCoroutine (CreateDatabaseFromWWWFileAsync (CurrentDatabaseFileData.name, fileContent));
    }

    void HandleCreationComplete () {
        currentFileIndex++;

        // With 13 entries, finishing index 12 moves the index to 13 and ends the chain.
        if (currentFileIndex < databaseFileNames.Length) {
            var fileName = CreateFileName (CurrentDatabaseFileData);
            downloadHelper.LoadFileFromPersistentDatapath (fileName, forceLoadFromStreamingAssetsPath);
        } else {
            Debug.Log ("All databases have been loaded.");
            if (OnCreationComplete != null)
                OnCreationComplete ();
            downloadHelper.OnLoadComplete -= HandleOnLoadComplete;
        }
    }

    // First we create all the database objects.
    private IEnumerator CreateDatabaseFromWWWFileAsync (string name, string text) {
        // Waits for the database-specific coroutine to finish before moving on, so databases are
        // built in list order.
        yield return CreateDatabaseFromWWWFile (name, text);
        HandleCreationComplete ();
    }

    private IEnumerator CreateDatabaseFromWWWFile (string fileName, string fileContent) {
        // Names must match the list entries exactly; a name with no case yields nothing, and the
        // chain simply continues to the next file.
        switch (fileName) {
            case "AugmentData":
                yield return AugmentDatabase.CreateDatabase (fileContent);
                break;
            case "MPGameModeData":
                yield return MPGameModeDatabase.CreateDatabase (fileContent);
                break;
            case "RobotPersonalityData":
                yield return RobotPersonalityDatabase.CreateDatabase (fileContent);
                break;
            case "SpeechData":
                yield return SpeechDatabase.CreateDatabase (fileContent);
                break;
            case "TextData":
                yield return MonoSingleton<LocalizedTextDatabase>.Instance.CreateDatabase (fileContent);
                break;
            case "TournamentData":
                yield return TournamentDatabase.CreateDatabase (fileContent);
                break;
            case "TournamentDialogueData":
                yield return TournamentDialogueDatabase.CreateDatabase (fileContent);
                break;
            case "QuickBattleData":
                yield return QuickBattleDatabase.CreateDatabase (fileContent);
                break;
            case "TreasureTextData":
                yield return TreasureTextDatabase.CreateDatabase (fileContent);
                break;
            case "NarrativeData":
                yield return NarrativeDatabase.CreateDatabase (fileContent);
                break;
            case "NarrativeTextData":
                yield return NarrativeTextDatabase.CreateDatabase (fileContent);
                break;
            case "GenericNarrativeData":
                yield return GenericNarrativeDatabase.CreateDatabase (fileContent);
                break;
            case "GenericNarrativeOptionData":
                yield return GenericNarrativeOptionDatabase.CreateDatabase (fileContent);
                break;
        }
    }
}
