/*
 * Fetches the database files from PlayStation network title storage one at a time and saves each
 * one to the persistent data path. DownloadNextFile requests the current entry's slot and advances
 * currentFileIndex straight away. The TusTss callbacks then either write the received data or, on
 * no data or an error, move on. Every path calls DownloadNextFile again until the list ends and
 * OnDownloadComplete fires.
 */
using System;

using Sony.NP;
using Sony.NP.Messages;

using System.Text;
using System.IO;
using System.Collections.Generic;

public class PS4DatabaseDownloader : BaseDatabaseHandler, IDatabaseDownloader {

    public event Action OnDownloadComplete;

    // The slotNumber identifies the file in PSN network storage.
    // The AugmentData.txt file is in slot 5.
    public Dictionary<string, int> fileNameToSlotNumber = new Dictionary<string, int>()
    {
        { "TextData.txt", 1 },
            { "AugmentData.txt", 5 },
            { "MPGameModeData.txt", 6 },
            { "NarrativeData.txt", 7 },
            { "RobotPersonalityData.txt", 8 },
            { "SpeechData.txt", 9 },
            { "TournamentData.txt", 10 },
            { "TournamentDialogueData.txt", 11 },
            { "QuickBattleData.txt", 12 },
            { "TreasureTextData.txt", 13 },
            { "GenericNarrativeData.txt", 14 },
            { "GenericNarrativeOptionData.txt", 15 }
    };

    /// <summary>
    /// Subscribes to the static TusTss events, so the callbacks reach this instance for every later
    /// request.
    /// </summary>
    public PS4DatabaseDownloader () {
        TusTss.OnTssDataRecieved += OnGotTssData;
        TusTss.OnTssNoData += OnNoData;
        TusTss.OnTusTssError += OnTusTssError;
    }

    public void DownloadDatabases () {
        DownloadNextFile ();
    }

    void OnNoData (PluginMessage msg) {
        DownloadNextFile ();
    }

    void OnTusTssError (PluginMessage msg) {
        var error = new ResultCode ();
        TusTss.GetLastError (ref error);

        if (error.lastError != ErrorCode.SCE_OK)
            UnityEngine.Debug.LogError ("TSS Error: " + error.className + ": " + error.lastError + ", sce error 0x" + error.lastErrorSCE.ToString ("X8"));
        
        DownloadNextFile ();
    }

    void OnGotTssData (PluginMessage msg) {
        var data = TusTss.GetTssData ();
        var content = Encoding.UTF8.GetString (data);

        // We have to substract one to currentFileIndex because we are adding the TssData to the last finished file.
        string fileName = CreateFileName (databaseFileNames [currentFileIndex - 1]);
        string filePath = Path.Combine (UnityEngine.Application.persistentDataPath, fileName);
        // Overwrites any earlier copy of the same file.
        File.WriteAllText (filePath, content);

        DownloadNextFile ();
    }

    void DownloadNextFile () {
        if (currentFileIndex >= databaseFileNames.Length) {
            if (OnDownloadComplete != null)
                OnDownloadComplete ();

            return;
        }

        int slotNumber = GetSlotNumber (databaseFileNames [currentFileIndex]);
        // Entries without a slot are skipped: NarrativeTextData is per-language, so its name
        // carries a language code, no key matches it, and GetSlotNumber returns -1.
        if (slotNumber < 0) {
            currentFileIndex++;
            DownloadNextFile ();
            return;
        }

        ErrorCode result = TusTss.RequestTssDataFromSlot (slotNumber);
        // The index advances before the reply arrives, which is why OnGotTssData looks one entry
        // back.
        currentFileIndex++;

        // On a failed request the chain is continued directly from here.
        if (result != ErrorCode.SCE_OK) {
            UnityEngine.Debug.LogError ("TSS Error: Failed to download file");
            DownloadNextFile ();
        }
    }

    int GetSlotNumber (DatabaseFileData databaseFileName) {
        var fileName = CreateFileName (databaseFileName);
        int slotNumber;
        if (fileNameToSlotNumber.TryGetValue (fileName, out slotNumber))
            return slotNumber;

        return -1;
    }
}
