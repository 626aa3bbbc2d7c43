/*
 * Builds a static table of multiplayer game modes from tab-separated text, plus lists of the modes
 * unlocked online and locally. CreateDatabase must run first, because the counts, the active lists
 * and RetrieveMPGameModeData all read what it fills. It does its work only once and yields every
 * few rows as a coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One game-mode row: its id and whether it is available online and locally.
/// </summary>
public class MPGameModeData
{
    public string id;
    public bool isUnlockedOnline;
    public bool isUnlockedLocal;
}

public class MPGameModeDatabase
{
    static Dictionary<string, int> gameModeDataColumnIdDictionary;
    static Dictionary<string, MPGameModeData> gameModeDataDictionary;

    public class ColumnId
    {
        public static string MPGameModeId = "MPGameModeId";
        public static string IsUnlockedOnline = "IsUnlockedOnline";
        public static string IsUnlockedLocal = "IsUnlockedLocal";
    }

    /// <summary>
    /// Converts the database file content into a dictionary of MPGameModeData objects. This method yield returns periodically
    /// as the conversion can take up to a few seconds.
    /// </summary>
    public static IEnumerator CreateDatabase(string fileContent)
    {
        // A second call ends at once, so any later file content is ignored.
        if (gameModeDataDictionary != null) yield break;

        gameModeDataDictionary = new Dictionary<string, MPGameModeData>();
        // The active lists are created here, so they and the count properties need the first call
        // before they can be read.
        activeGameModesOnline = new List<MPGameModeData>();
        activeGameModesLocal = new List<MPGameModeData>();
        
        string[] lines = fileContent.Split('\n');
        string[] idValueList = lines[0].Split('\t');
        gameModeDataColumnIdDictionary = TSVToDatabase.RetrieveDatabaseIdList(idValueList);
        int length = lines.Length;
        for (int i = 1; i < length; ++i)
        {
            if (i % 3 == 0)
                yield return null;//return to prevent long load times/out of memory errors. This method will resume here next frame.

            string line = lines[i];
            string[] values = line.Split('\t');

            // Rows with a blank first cell are skipped; both bool columns must parse, or
            // bool.Parse throws.
            if (values[0].Trim() != string.Empty)
            {
                MPGameModeData gameMode = new MPGameModeData();
                gameMode.id = RetrieveDatabaseValue(ColumnId.MPGameModeId, values);
                gameMode.isUnlockedOnline = bool.Parse(RetrieveDatabaseValue(ColumnId.IsUnlockedOnline, values));
                gameMode.isUnlockedLocal = bool.Parse(RetrieveDatabaseValue(ColumnId.IsUnlockedLocal, values));

                // A mode can be in both lists, in one of them, or in neither.
                if(gameMode.isUnlockedOnline)
                    activeGameModesOnline.Add(gameMode);

                if(gameMode.isUnlockedLocal)
                    activeGameModesLocal.Add(gameMode);
                
                // A duplicate id is logged and the first row stays in the dictionary, but the
                // later row has already been added to the active lists above.
                if (gameModeDataDictionary.ContainsKey(gameMode.id))
                    Debug.LogError("MP GAME MODE DATABASE ALREADY CONTAINS ID: " + gameMode.id);
                else
                    gameModeDataDictionary.Add(gameMode.id, gameMode);
            }
        }
    }

    /// <summary>
    /// Counts of the active lists, which exist only once CreateDatabase has started.
    /// </summary>
    public static int nUnlockedOnlineMPGameModes
    {
        get { return activeGameModesOnline.Count; }
    }

    public static int nUnlockeLocalMPGameModes
    {
        get { return activeGameModesLocal.Count; }
    }

    public static List<MPGameModeData> activeGameModesOnline;
    public static List<MPGameModeData> activeGameModesLocal;

    /// <summary>
    /// Finds the column by header name and trims the cell, which also drops a carriage return left
    /// over from splitting on newline.
    /// </summary>
    static string RetrieveDatabaseValue(string columnId, string[] values)
    {
        int index = gameModeDataColumnIdDictionary[columnId];
        string value = values[index].Trim();
        return value;
    }

    /// <summary>
    /// Logs an error and returns null for an unknown id.
    /// </summary>
    public static MPGameModeData RetrieveMPGameModeData(string id)
    {
        if (gameModeDataDictionary.ContainsKey(id))
            return gameModeDataDictionary[id];

        Debug.LogError("MP GAME MODE DATABASE DOESN'T HAVE A GAME MODE WITH THE ID: " + id);
        return null;
    }

}
