/*
 * Parses a tab-separated table of quick battles into static lookups, one record per data row keyed
 * by its Id, and keeps the row order in a separate list for index access. CreateDatabase must run
 * to completion before any lookup, because every other member reads the static collections it
 * creates. Column positions come from the header row, so columns can be reordered in the file
 * without code changes.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class QuickBattleDatabase {
    public class ColumnId {
        public static string Id = "Id";
        public static string Index = "Index"; 
        public static string RobotUnlockId = "RobotUnlockId";
        public static string UserRobotHealth = "UserRobotHealth";
        public static string AIRobotId = "AIRobotId";
        public static string AIRobotHealth = "AIRobotHealth";
        public static string AIPercentage = "AIPercentage";
        public static string aiFuelDeckDifficultyLevel = "AIFuelDeckDifficultyLevel";
        public static string isAITokenDeckSimple = "isAITokenDeckSimple";
        public static string NumAugments = "NumAugments";
    }

    static Dictionary<string, int> quickBattleDataColumnIdDictionary;
    static Dictionary<string, QuickBattleData> quickBattleDataDictionary;
    static List<string> quickBattleIdList;

    public QuickBattleDatabase() {

    }

    /// <summary>
    /// Coroutine, so the caller must iterate it (for example with StartCoroutine). It returns at
    /// once if the dictionary already exists, so only the first call builds the data.
    /// </summary>
    public static IEnumerator CreateDatabase(string fileContent) {

        if (quickBattleDataDictionary != null) {
            yield break;
        }

        quickBattleIdList = new List<string>();
        quickBattleDataDictionary = new Dictionary<string, QuickBattleData>();

        // Splits on newline only; a trailing carriage return stays in the last cell until Trim
        // removes it. Row 0 is the header that maps column names to positions.
        string[] lines = fileContent.Split(new char[] { '\n' });
        string[] idValueList = lines[0].Split(new char[] { '\t' });
        quickBattleDataColumnIdDictionary = TSVToDatabase.RetrieveDatabaseIdList(idValueList);

        int lineLength = lines.Length;
        for (int i = 1; i < lineLength; i++) {

            // Yields one frame at rows 3, 6, 9 and so on, so a 10-line file spends three extra
            // frames and parsing is spread out instead of blocking one frame.
            if (i % 3 == 0) {
                yield return null;
            }

            string line = lines[i];
            string[] values = line.Split(new char[] { '\t' });
            // Rows with an empty first cell, such as a trailing blank line, are skipped. A cell
            // that fails int, float or bool parsing throws and stops the coroutine, keeping the
            // rows parsed so far.
            if (values[0].Trim() != string.Empty) {

                QuickBattleData quickBattleData = new QuickBattleData();
                quickBattleData.id = RetrieveDatabaseValue(ColumnId.Id, values);
                quickBattleData.name = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_tournament_name_" + quickBattleData.id);
                quickBattleData.index = int.Parse(RetrieveDatabaseValue(ColumnId.Index, values));
                quickBattleData.robotUnlockId = RetrieveDatabaseValue(ColumnId.RobotUnlockId, values);
                quickBattleData.userRobotHealth = int.Parse(RetrieveDatabaseValue(ColumnId.UserRobotHealth, values));
                quickBattleData.aiRobotId = RetrieveDatabaseValue(ColumnId.AIRobotId, values);
                quickBattleData.aiRobotHealth = int.Parse(RetrieveDatabaseValue(ColumnId.AIRobotHealth, values));
                quickBattleData.aiPercentage = float.Parse(RetrieveDatabaseValue(ColumnId.AIPercentage, values), CultureInfo.InvariantCulture);
                quickBattleData.aiFuelDeckDifficultyLevel = int.Parse(RetrieveDatabaseValue(ColumnId.aiFuelDeckDifficultyLevel, values));
                quickBattleData.isAITokenDeckSimple = bool.Parse(RetrieveDatabaseValue(ColumnId.isAITokenDeckSimple, values));
                quickBattleData.numAugments = int.Parse(RetrieveDatabaseValue(ColumnId.NumAugments, values));

                // On a duplicate Id the first row wins; the later one is logged and left out of
                // both collections.
                if (quickBattleDataDictionary.ContainsKey(quickBattleData.id)) {
                    Debug.LogError("Quick Battle Database already constains Id: " + quickBattleData.id);

                }
                else {               

                    quickBattleIdList.Add(quickBattleData.id);
                    quickBattleDataDictionary.Add(quickBattleData.id, quickBattleData);


                }

            }

        }

    }

    static string RetrieveDatabaseValue(string columnId, string[] values) {

        // Throws KeyNotFoundException if the header lacks the column and IndexOutOfRangeException
        // if the row has fewer cells than that column position.
        int index = quickBattleDataColumnIdDictionary[columnId];
        return values[index].Trim();

    }

    public static QuickBattleData RetrieveQuickBattleData(string id) {

        if (quickBattleDataDictionary.ContainsKey(id)) {

            return quickBattleDataDictionary[id];

        } else {
            Debug.LogError("Quick Battle Database doesn't have a quick battle with the Id: " + id);
            return null;
        }

    }

    /// <summary>
    /// Indexes by the order of accepted file rows, not by the Index column value; an out-of-range
    /// index throws.
    /// </summary>
    public static QuickBattleData RetrieveQuickBattleDataByIndex(int index) {

        string quickBattleId = quickBattleIdList[index];
        return RetrieveQuickBattleData(quickBattleId);

    }

    public static int NumQuickBattles{
		get {
		    return quickBattleIdList.Count;
		}
	}

    public static bool IsRobotUnlockedInQB(string robotID) 
    {
        // Linear scan with a case-sensitive exact match on robotUnlockId across all quick battles.
        foreach (QuickBattleData data in quickBattleDataDictionary.Values) 
        {
            if (data.robotUnlockId == robotID) {
                return true;
            }
        }

        return false;
    }
}
