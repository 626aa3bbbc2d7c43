/*
 * Loads treasure messages from tab-separated text into a static list inside a coroutine, then
 * hands out random messages on request. The first line names the columns, which TSVToDatabase maps
 * to indexes. Each later non-blank row becomes a TreasureTextData holding its id and the message
 * from the current language's column. CreateDatabase must finish before
 * RetrieveRandomTreasureTextData is called.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TreasureTextDatabase
{
    private static Dictionary<string, int> treasureTextDataColumnIdDictionary;
    private static List<TreasureTextData> treasureTextDataList;

    public TreasureTextDatabase()
    {
    }

    public static IEnumerator CreateDatabase(string fileContent)
    {
        // Only the first call loads; because the list is created before any yield, later calls
        // return at once even while that first load is still running.
        if (TreasureTextDatabase.treasureTextDataList != null)
        {
            yield break;
        }
        TreasureTextDatabase.treasureTextDataList = new List<TreasureTextData>();
        // Rows are split on newline only, so a trailing carriage return stays on each row until
        // the Trim in RetrieveDatabaseValue removes it from the cell.
        string[] lines = fileContent.Split(new char[] { '\n' });
        string[] idValueList = lines[0].Split(new char[] { '\t' });
        TreasureTextDatabase.treasureTextDataColumnIdDictionary = TSVToDatabase.RetrieveDatabaseIdList(idValueList);
        int length = lines.Length;
        for (int i = 1; i < length; i++)
        {
            // Yields one frame on row indexes 3, 6, 9 and so on, which spreads parsing across
            // frames.
            if (i % 3 == 0)
            {
                yield return null;
            }
            string[] values = lines[i].Split(new char[] { '\t' });
            // Rows whose first cell is blank, such as a trailing empty line, are skipped.
            if (values[0].Trim() != string.Empty)
            {
                TreasureTextData treasureTextData = new TreasureTextData();
                treasureTextData.id = TreasureTextDatabase.RetrieveDatabaseValue(TreasureTextDatabase.ColumnId.Id, values);
                // The message comes from the column named Message_<languageCode>; for example,
                // Message_en when the current code is en.
                treasureTextData.message = TreasureTextDatabase.RetrieveLocalizedValue(TreasureTextDatabase.ColumnId.Message, values, MonoSingleton<LocalizedTextDatabase>.Instance.currentLanguage.languageCode);
                TreasureTextDatabase.treasureTextDataList.Add(treasureTextData);
            }
        }
    }

    private static string RetrieveDatabaseValue(string columnId, string[] values)
    {
        // Throws KeyNotFoundException if the header lacks the column, and IndexOutOfRangeException
        // if the row has too few cells.
        int index = treasureTextDataColumnIdDictionary[columnId];
        return values[index].Trim();
    }

    private static string RetrieveLocalizedValue(string columnId, string[] values, string languageCode)
    {
        string columnId2 = columnId + "_" + languageCode;
        return TreasureTextDatabase.RetrieveDatabaseValue(columnId2, values);
    }

    public static string RetrieveRandomTreasureTextData()
    {
        int index = UnityEngine.Random.Range(0, TreasureTextDatabase.treasureTextDataList.Count);
        string text = TreasureTextDatabase.treasureTextDataList[index].message;
        // Literal backslash-n sequences from the file become real line breaks; the method throws
        // if the list is empty or has not been created.
        return text.Replace("\\n", "\n");
    }

    public class ColumnId
    {
        public ColumnId()
        {
        }

        public static string Id = "Id";

        public static string Message = "Message";
    }
}
