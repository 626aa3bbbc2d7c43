/*
 * Loads a tab-separated table of narrative events into a static lookup keyed by id and serves
 * records from it. CreateDatabase is a coroutine that reads the header row into a
 * column-name-to-index map. It then turns each later row whose first cell is non-empty into a
 * NarrativeTextData holding four lettered option texts and four outcome texts.
 * RetrieveNarrativeTextData reads the finished map, so loading must be started before any lookup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One table row. The option and outcome dictionaries are both keyed "A" to "D", so the same letter
/// links an option to its outcome.
/// </summary>
public class NarrativeTextData
{
    public string id;
    public string title;
    public string introduction;
    public Dictionary<string, string> optionTextDictionary;
    public Dictionary<string, string> outcomeTextDictionary;
}
public class NarrativeTextDatabase
{
    private static Dictionary<string, int> narrativeTextDataColumnIdDictionary;
    private static Dictionary<string, NarrativeTextData> narrativeTextDataDictionary;

    public static IEnumerator CreateDatabase(string fileContent)
    {
        // The map is created before parsing starts, so a second call returns at once even while
        // the first is still yielding. Lookups made during loading see only the rows parsed so
        // far.
        if (narrativeTextDataDictionary != null)
        {
            yield break;
        }

        narrativeTextDataDictionary = new Dictionary<string, NarrativeTextData>();

        // Lines from a CRLF file keep a trailing carriage return; the Trim in
        // RetrieveDatabaseValue strips it from the last cell.
        string[] lines = fileContent.Split('\n');
        string[] idValueList = lines[0].Split('\t');
        narrativeTextDataColumnIdDictionary = TSVToDatabase.RetrieveDatabaseIdList(idValueList);

        int numLines = lines.Length;

        for (int i = 1; i < numLines; i++)
        {
            // Yields on rows 3, 6, 9 and so on, spreading the parse over frames, so a 30-row table
            // takes ten yields.
            if (i % 3 == 0)
            {
                yield return null;
            }

            string line = lines[i];
            string[] values = line.Split('\t');

            // Blank lines, including a trailing one after the final newline, split to a single
            // empty cell and are skipped here.
            if (values[0].Trim() != string.Empty)
            {
                NarrativeTextData narrativeData = new NarrativeTextData();
                narrativeData.id = RetrieveDatabaseValue(ColumnId.Id, values);
                narrativeData.title = RetrieveDatabaseValue(ColumnId.Title, values);
                narrativeData.introduction = RetrieveDatabaseValue(ColumnId.Introduction, values);
                narrativeData.optionTextDictionary = new Dictionary<string, string>();
                narrativeData.outcomeTextDictionary = new Dictionary<string, string>();
                narrativeData.optionTextDictionary.Add("A", RetrieveDatabaseValue(ColumnId.OptionTextA, values));
                narrativeData.optionTextDictionary.Add("B", RetrieveDatabaseValue(ColumnId.OptionTextB, values));
                narrativeData.optionTextDictionary.Add("C", RetrieveDatabaseValue(ColumnId.OptionTextC, values));
                narrativeData.optionTextDictionary.Add("D", RetrieveDatabaseValue(ColumnId.OptionTextD, values));
                narrativeData.outcomeTextDictionary.Add("A", RetrieveDatabaseValue(ColumnId.OutcomeTextA, values));
                narrativeData.outcomeTextDictionary.Add("B", RetrieveDatabaseValue(ColumnId.OutcomeTextB, values));
                narrativeData.outcomeTextDictionary.Add("C", RetrieveDatabaseValue(ColumnId.OutcomeTextC, values));
                narrativeData.outcomeTextDictionary.Add("D", RetrieveDatabaseValue(ColumnId.OutcomeTextD, values));

                // Dictionary.Add throws ArgumentException on a repeated id, so ids must be unique.
                narrativeTextDataDictionary.Add(narrativeData.id, narrativeData);
            }
        }
    }

    /// <summary>
    /// Looks up the column index by header name and returns that cell trimmed. An unknown name
    /// throws KeyNotFoundException, and a row with too few cells throws IndexOutOfRangeException.
    /// </summary>
    private static string RetrieveDatabaseValue(string columnId, string[] values)
    {
        int valueIndex = narrativeTextDataColumnIdDictionary[columnId];

        return values[valueIndex].Trim();
    }

    private static string RetrieveLocalizedValue(string columnId, string[] values, string languageCode)
    {
        // Builds a language column's header name, so "title" with "en" gives "title_en".
        string localizedValueId = columnId + "_" + languageCode;
        return RetrieveDatabaseValue(localizedValueId, values);
    }

    public static NarrativeTextData RetrieveNarrativeTextData(string narrativeId)
    {
        // Throws NullReferenceException if CreateDatabase has never run. An unknown id logs an
        // error and returns null, so callers must check the result.
        if (narrativeTextDataDictionary.ContainsKey(narrativeId))
        {
            return narrativeTextDataDictionary[narrativeId];
        }
        else
        {
            Debug.LogError("NarrativeTextDatabase doesn't contain a narrative text with Id " + narrativeId);
            return null;
        }
    }

    public class ColumnId
    {
        public static string Id = "id";
        public static string Title = "title";
        public static string Introduction = "introduction";
        public static string OptionTextA = "optionText_A";
        public static string OptionTextB = "optionText_B";
        public static string OptionTextC = "optionText_C";
        public static string OptionTextD = "optionText_D";
        public static string OutcomeTextA = "outcomeText_A";
        public static string OutcomeTextB = "outcomeText_B";
        public static string OutcomeTextC = "outcomeText_C";
        public static string OutcomeTextD = "outcomeText_D";
    }
}
