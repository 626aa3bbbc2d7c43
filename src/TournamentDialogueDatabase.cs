/*
 * Loads tab-separated tournament dialogue into two static maps, one for intro lines and one for
 * outro lines, each grouping rows by tournament id in file order. CreateDatabase is a coroutine
 * that reads the header row into a column-name-to-index map and then parses the later rows. Each
 * message is taken from the column for the current language. HasTournamentDialogueData and
 * RetrieveTournamentDialogueData read the maps, so loading must have started, since both maps are
 * null before that.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TournamentDialogueDatabase
{
    private static Dictionary<string, int> arenaDialogueDataColumnIdDictionary;
    private static Dictionary<string, List<TournamentDialogueData>> introDialogueDataDictionary;
    private static Dictionary<string, List<TournamentDialogueData>> outroDialogueDataDictionary;

    public TournamentDialogueDatabase()
    {
    }

    public static IEnumerator CreateDatabase(string fileContent)
    {
        // Both maps are set before parsing, so a second call returns here at once, even mid-load.
        if (TournamentDialogueDatabase.introDialogueDataDictionary != null || TournamentDialogueDatabase.outroDialogueDataDictionary != null)
        {
            yield break;
        }
        TournamentDialogueDatabase.introDialogueDataDictionary = new Dictionary<string, List<TournamentDialogueData>>();
        TournamentDialogueDatabase.outroDialogueDataDictionary = new Dictionary<string, List<TournamentDialogueData>>();
        string[] lines = fileContent.Split(new char[] { '\n' });
        string[] idValueList = lines[0].Split(new char[] { '\t' });
        TournamentDialogueDatabase.arenaDialogueDataColumnIdDictionary = TSVToDatabase.RetrieveDatabaseIdList(idValueList);
        int length = lines.Length;
        for (int i = 1; i < length; i++)
        {
            // Yields on rows 3, 6, 9 and so on to spread the work over frames.
            if (i % 3 == 0)
            {
                yield return null;
            }
            string[] values = lines[i].Split(new char[] { '\t' });
            // Rows with an empty first cell, including blank lines, are skipped. A row whose
            // message is empty for the current language is still kept.
            if (values[0].Trim() != string.Empty)
            {
                TournamentDialogueData dialogueData = new TournamentDialogueData();
                dialogueData.tournamentId = TournamentDialogueDatabase.RetrieveDatabaseValue(TournamentDialogueDatabase.ColumnId.TournamentId, values);
                dialogueData.type = TournamentDialogueDatabase.RetrieveDatabaseValue(TournamentDialogueDatabase.ColumnId.Type, values);
                // The column read is Message plus "_" plus the language code current at load time.
                // Since the guard prevents a second parse, a later language change leaves these
                // texts as they are.
                dialogueData.message = TournamentDialogueDatabase.RetrieveLocalizedValue(TournamentDialogueDatabase.ColumnId.Message, values, MonoSingleton<LocalizedTextDatabase>.Instance.currentLanguage.languageCode);
                dialogueData.characterType = TournamentDialogueDatabase.RetrieveDatabaseValue(TournamentDialogueDatabase.ColumnId.Character, values);
                // Only an exact "Intro" type goes to the intro map; every other value, a
                // misspelling included, goes to the outro map.
                if (dialogueData.type == TournamentDialogueType.Intro)
                {
                    TournamentDialogueDatabase.AddDialogueDataToDictionary(TournamentDialogueDatabase.introDialogueDataDictionary, dialogueData);
                }
                else
                {
                    TournamentDialogueDatabase.AddDialogueDataToDictionary(TournamentDialogueDatabase.outroDialogueDataDictionary, dialogueData);
                }
            }
        }
    }

    private static void AddDialogueDataToDictionary(Dictionary<string, List<TournamentDialogueData>> dictionary, TournamentDialogueData dialogueData)
    {
        // Creates the tournament's list the first time its id appears, then appends to it. For
        // example, rows T1 Intro, T1 Outro, T1 Intro give intro[T1] two lines in file order and
        // outro[T1] one.
        if (!dictionary.ContainsKey(dialogueData.tournamentId))
        {
            dictionary.Add(dialogueData.tournamentId, new List<TournamentDialogueData>());
        }
        dictionary[dialogueData.tournamentId].Add(dialogueData);
    }

    private static string RetrieveDatabaseValue(string columnId, string[] values)
    {
        // A header lacking the name throws KeyNotFoundException, and a row with too few cells
        // throws IndexOutOfRangeException. Trim also removes the trailing carriage return left on
        // CRLF lines.
        int index = arenaDialogueDataColumnIdDictionary[columnId];
        return values[index].Trim();
    }

    private static string RetrieveLocalizedValue(string columnId, string[] values, string languageCode)
    {
        string columnId2 = columnId + "_" + languageCode;
        return TournamentDialogueDatabase.RetrieveDatabaseValue(columnId2, values);
    }

    public static bool HasTournamentDialogueData(string dialogueType, string tournamentId)
    {
        // Mirrors the routing in CreateDatabase: any type other than Intro checks the outro map.
        return (!(dialogueType == TournamentDialogueType.Intro)) ? TournamentDialogueDatabase.outroDialogueDataDictionary.ContainsKey(tournamentId) : TournamentDialogueDatabase.introDialogueDataDictionary.ContainsKey(tournamentId);
    }

    public static List<TournamentDialogueData> RetrieveTournamentDialogueData(string dialogueType, string tournamentId)
    {
        if (dialogueType == TournamentDialogueType.Intro)
        {
            if (TournamentDialogueDatabase.introDialogueDataDictionary.ContainsKey(tournamentId))
            {
                return TournamentDialogueDatabase.introDialogueDataDictionary[tournamentId];
            }
            Debug.LogError("TOURNAMENT DIALOGUE DATABASE DOESN'T HAVE INTRO DIALOGUE WITH ID: " + tournamentId);
        }
        else
        {
            if (TournamentDialogueDatabase.outroDialogueDataDictionary.ContainsKey(tournamentId))
            {
                return TournamentDialogueDatabase.outroDialogueDataDictionary[tournamentId];
            }
            Debug.LogError("TOURNAMENT DIALOGUE DATABASE DOESN'T HAVE OUTRO DIALOGUE WITH ID: " + tournamentId);
        }
        // A missing tournament logs an error and returns null, unlike the empty list from
        // SpeechDatabase, so callers can check HasTournamentDialogueData first.
        return null;
    }

    public class ColumnId
    {
        public ColumnId()
        {
        }

        public static string TournamentId = "TournamentId";

        public static string Type = "Type";

        public static string Message = "Message";

        public static string Character = "Character";
    }
}
