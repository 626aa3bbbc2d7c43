/*
 * Builds static lookups of robot speech lines from a tab-separated table whose header row names
 * the columns. CreateDatabase, a coroutine, reads each row's message in the current language and
 * skips rows with no id or no message. It records each remaining row by id. When the row's audio
 * clip exists under Resources, it also files a RobotSpeechData under the row's robot in the casual
 * or aggressive map. RetrieveSpeechDataListByRobotAndType then serves those per-robot lists, so
 * loading must be started first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpeechDatabase
{
    private static Dictionary<string, int> speechDataColumnIdDictionary;
    private static Dictionary<string, SpeechData> speechDataDictionary;
    /// <summary>
    /// Keyed by robot id; each list keeps the rows in file order.
    /// </summary>
    private static Dictionary<string, List<RobotSpeechData>> casualSpeechDataDictionary;
    private static Dictionary<string, List<RobotSpeechData>> aggressiveSpeechDataDictionary;


    public static IEnumerator CreateDatabase(string fileContent)
    {
        if (speechDataDictionary != null)
        {
            yield break;
        }

        // The maps are created before parsing, so a repeat call returns at once through the guard,
        // even while loading is still in progress.
        casualSpeechDataDictionary = new Dictionary<string, List<RobotSpeechData>>();
        aggressiveSpeechDataDictionary = new Dictionary<string, List<RobotSpeechData>>();
        speechDataDictionary = new Dictionary<string, SpeechData>();

        string[] lines = fileContent.Split('\n');
        string[] idValueList = lines[0].Split('\t');
        speechDataColumnIdDictionary = TSVToDatabase.RetrieveDatabaseIdList(idValueList);

        int numLines = lines.Length;
        for (int i = 1; i < numLines; i++)
        {
            if (i % 3 == 0)
            {
                yield return null;
            }

            string line = lines[i];
            // Whitespace-only lines, such as a trailing one, are skipped before splitting.
            if (line.Trim() == string.Empty)
            {
                continue;
            }
            string[] values = line.Split('\t');

            // The message comes from the column named Message plus "_" plus the current language
            // code, so the header needs one such column for each language in use. A row left empty
            // for the current language is dropped.
            string message = RetrieveLocalizedValue(ColumnId.Message, values, MonoSingleton<LocalizedTextDatabase>.Instance.currentLanguage.languageCode);

            if (values[0].Trim() != string.Empty && message != string.Empty)
            {
                SpeechData speechData = new SpeechData();
                speechData.id = RetrieveDatabaseValue(ColumnId.id, values);
                speechData.audioId = RetrieveDatabaseValue(ColumnId.audioId, values);
                speechData.type = RetrieveDatabaseValue(ColumnId.type, values);
                speechData.robotId = RetrieveDatabaseValue(ColumnId.robotId, values);
                speechData.text = RetrieveLocalizedValue(ColumnId.Message, values, MonoSingleton<LocalizedTextDatabase>.Instance.currentLanguage.languageCode);

                // A repeated id is logged, and the first row is kept in the id map. The row still
                // continues below and can still be added to a robot's list.
                if (speechDataDictionary.ContainsKey(speechData.id))
                {
                    Debug.LogError("SPEECH DATABASE ALREADY CONTAINS ID: " + speechData.id);
                }
                else
                {
                    speechDataDictionary.Add(speechData.id, speechData);
                }

                // Resources.Load returns null when no clip exists at that path, and such a row
                // stays out of both robot maps.
                AudioClip clip = Resources.Load<AudioClip>("TauntAudios/" + speechData.audioId);

                if (clip != null)
                {
                    // Any type other than Type.casual goes to the aggressive map, not only
                    // Type.aggressive.
                    if (speechData.type == Type.casual)
                    {
                        if (!casualSpeechDataDictionary.ContainsKey(speechData.robotId))
                        {
                            casualSpeechDataDictionary.Add(speechData.robotId, new List<RobotSpeechData>());
                        }

                        casualSpeechDataDictionary[speechData.robotId].Add(new RobotSpeechData(clip, speechData.text));
                    }
                    else
                    {
                        if (!aggressiveSpeechDataDictionary.ContainsKey(speechData.robotId))
                        {
                            aggressiveSpeechDataDictionary.Add(speechData.robotId, new List<RobotSpeechData>());
                        }

                        aggressiveSpeechDataDictionary[speechData.robotId].Add(new RobotSpeechData(clip, speechData.text));
                    }
                }
            }

        }
    }

    private static string RetrieveDatabaseValue(string columnId, string[] values)
    {
        int valueIndex = speechDataColumnIdDictionary[columnId];

        return values[valueIndex].Trim();
    }

    private static string RetrieveLocalizedValue(string columnId, string[] values, string languageCode)
    {
        string localizedValueId = columnId + "_" + languageCode;
        return RetrieveDatabaseValue(localizedValueId, values);
    }

    public static List<RobotSpeechData> RetrieveSpeechDataListByRobotAndType(string robotId, string type)
    {
        // Returns the stored list itself, so changes made by the caller alter the database. An
        // unknown robot, or a type matching neither code, logs an error and gets a new empty list,
        // never null.
        if (type == Type.casual)
        {
            if (casualSpeechDataDictionary.ContainsKey(robotId))
            {
                return casualSpeechDataDictionary[robotId];
            }
        }
        else if (type == Type.aggressive)
        {
            if (aggressiveSpeechDataDictionary.ContainsKey(robotId))
            {
                return aggressiveSpeechDataDictionary[robotId];
            }
        }

        Debug.LogError("SPEECH DATABASE DOESN'T HAVE SPEECH OF TYPE " + type + " FOR ROBOT WITH ID: " + robotId);

        return new List<RobotSpeechData>();
    }

    public class ColumnId
    {
        public static string id = "ID";
        public static string audioId = "AudioFile";
        public static string type = "Type";
        public static string robotId = "Robot";
        public static string Message = "Message";
    }

    public class Type
    {
        public static string casual = "a";
        public static string aggressive = "b";
    }
}

public class SpeechData
{
    public string id;
    public string audioId;
    public string type;
    public string robotId;
    public string text;
}

public class RobotSpeechData
{
    public RobotSpeechData(AudioClip audio, string text)
    {
        this.audio = audio;
        this.text = text;
    }

    public AudioClip audio;
    public string text;
}
