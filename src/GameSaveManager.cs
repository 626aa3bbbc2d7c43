/*
 * Keeps saved settings and progress as a string-to-string dictionary in memory and moves it to and
 * from storage through an ISaveDataApi, here a FileSystemSave. Load, save and delete requests wait
 * in a queue; Loop, which must be called repeatedly, pumps the storage layer and starts the next
 * request only after the previous one has reported back. Saving serialises the dictionary to JSON,
 * encrypts it with StringCipher and writes it through a BinaryWriter; loading reverses this and
 * falls back to GameSaveDataId defaults when data is missing or unreadable. Each store accessor
 * queues a full save, and until a load finishes the dictionary is null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Json;
using System.Linq;
using UnityEngine;

public static class GameSaveManager
{
    /// <summary>
    /// Null until a load completes or CreateSaveData fills it; most accessors dereference it
    /// directly.
    /// </summary>
    private static Dictionary<string, string> saveDataDictionary;
    private static ISaveDataApi saveDataApi;

    private static readonly Queue<GameSaveQueueItem> gameSaveQueue =
        new Queue<GameSaveQueueItem>(10);

    /// <summary>
    /// The request handed to the storage layer and not yet reported back; while it has a value Loop
    /// starts nothing else, so requests never overlap.
    /// </summary>
    private static GameSaveQueueItem? currentlyExecutingItem;

    static GameSaveManager()
    {
        // Create and initialize the api layer

        saveDataApi = new FileSystemSave();

        saveDataApi.OnDataSaved  += HandleApiSavedData ;
        saveDataApi.OnDataLoaded += HandleApiLoadedData;
        saveDataApi.OnDataDeleted += HandleApiDeletedData;
    }

    /// <summary>
    /// Set to true when a load found unreadable data and replaced it with defaults; nothing in this
    /// class sets it back to false.
    /// </summary>
    public static bool LastLoadWasSaveCorrupt
    { get; set; }

    public static event Action<LoadResult> OnLoaded;

    public static event Action<bool> OnSaved;

    public static event Action<bool> OnDeleted;

    public static void Loop()
    {
        // The storage layer is pumped first, so a request that finishes during this call frees the
        // slot and the next one can start in the same call.
        saveDataApi.Loop();

        if(!currentlyExecutingItem.HasValue && gameSaveQueue.Count > 0)
        {
            // The slot is filled before Execute, so a completion reported inside Execute clears
            // it; in the reverse order that clear would be overwritten and the queue would stall.
            currentlyExecutingItem = gameSaveQueue.Dequeue();
            currentlyExecutingItem.Value.Execute(saveDataApi);
        }
    }

    private static void HandleApiSavedData(bool success)
    {
        ClearCurrentlyExecutingItem();

        if(OnSaved != null)
        {
            OnSaved(success);
        }
    }

    private static void HandleApiLoadedData(LoadResult result, byte[] data)
    {
        ClearCurrentlyExecutingItem();

        switch (result)
        {
            case LoadResult.SaveCorrupted:
                // Delete is queued before the save that CreateSaveData queues, so the fresh
                // defaults are written after the bad data is removed, not wiped by it.
                DeleteData();
                CreateSaveData();
                LastLoadWasSaveCorrupt = true;
                DispatchOnLoaded(result);
                break;

            case LoadResult.FileNotFound:
                // A missing file is not corruption: defaults are built and saved, the flag is left
                // as it was, and subscribers still receive FileNotFound.
                CreateSaveData();
                DispatchOnLoaded(result);
                break;

            default:
                using (MemoryStream stream = new MemoryStream(data))
                {
                    BinaryReader br = new BinaryReader(stream);
                    try
                    {
                        // Any exception from reading, decrypting or parsing lands in the catch;
                        // the dictionary is replaced only when every step succeeds.
                        saveDataDictionary = parseJSonToGameSave(StringCipher.Decrypt(br.ReadString()));
                        DispatchOnLoaded(LoadResult.Success);
                    }
                    catch (Exception)
                    {
                        stream.Close();
                        DeleteData();
                        CreateSaveData();
                        LastLoadWasSaveCorrupt = true;
                        DispatchOnLoaded(LoadResult.SaveCorrupted);
                        Debug.Log(
                            "Deleting old save file and creating new one because the format wasn't correct.");
                    }
                }

                break;
        }
    }

    private static void DispatchOnLoaded(LoadResult result)
    {
        if(OnLoaded != null)
        {
            OnLoaded(result);
        }
    }

    private static void HandleApiDeletedData(bool success)
    {
        ClearCurrentlyExecutingItem();

        if(OnDeleted != null)
        {
            OnDeleted(success);
        }
    }

    private static void ClearCurrentlyExecutingItem()
    {
        currentlyExecutingItem = null;
    }

    public static void LoadData()
    {
        gameSaveQueue.Enqueue(GameSaveQueueItem.Load());
    }

    public static void SaveData()
    {
        using (var stream = new MemoryStream())
        {
            BinaryWriter bw = new BinaryWriter(stream);
            // The dictionary is serialised now, so the queued bytes are a snapshot and later
            // changes need their own SaveData call.
            bw.Write(StringCipher.Encrypt(parseGameSaveToJSon(saveDataDictionary)));

            // GetBuffer returns the stream's whole internal array, which can be longer than the
            // bytes written; the string's length prefix means the reader never reads the trailing
            // bytes.
            gameSaveQueue.Enqueue(GameSaveQueueItem.Save(stream.GetBuffer()));
            stream.Close();
        }
    }

    public static void DeleteData()
    {
        // The save file delete is only queued, but the RobotData folder below is removed at once,
        // before any queued request runs.
        gameSaveQueue.Enqueue(GameSaveQueueItem.Delete());

        // Attempt to delete the robot data folder if the legacy code has created it.
        string path = Application.persistentDataPath + "/RobotData";
        if (Directory.Exists(path))
        {
            Directory.Delete(path, recursive: true);
        }
    }

    private static void CreateSaveData()
    {
        saveDataDictionary = new Dictionary<string, string>();
        foreach (KeyValuePair<string, string> keyValuePair in GameSaveDataId.defaultList)
        {
            saveDataDictionary.Add(keyValuePair.Key, keyValuePair.Value);
        }

        SaveData();
    }

    //RETRIEVE INT VALUE
    public static int RetrieveIntValue(string id)
    {
        // Each accessor first makes sure the key exists, adding its default in memory without
        // saving; non-numeric text reads as 0, because TryParse sets the output to 0 when it
        // fails.
        CheckValueExists(id, "0");

        string stringValue = saveDataDictionary[id];
        int finalValue     = 0;
        int.TryParse(stringValue, out finalValue);

        return finalValue;
    }

    //INCREMENT INT VALUE
    public static int IncrementIntValue(string id, int amount = 1)
    {
        CheckValueExists(id, "0");

        string stringValue = saveDataDictionary[id];
        int finalValue     = 0;
        int.TryParse(stringValue, out finalValue);

        // For example a stored "4" with amount 3 becomes 7, which StoreIntValue writes back and
        // queues for saving.
        finalValue += amount;
        StoreIntValue(id, finalValue);

        return finalValue;
    }

    //RETRIEVE BOOLEAN VALUE
    public static bool RetrieveBoolValue(string id)
    {
        // With no default given, a key missing from both dictionaries reads as true.
        return RetrieveBoolValue(id, true);
    }

    public static bool RetrieveBoolValue(string id, bool defaultValue)
    {
        CheckValueExists(id, defaultValue.ToString());

        // Lower-casing makes "True", "TRUE" and "true" all read as true; any other text, including
        // an empty string, reads as false.
        string stringValue = saveDataDictionary[id].ToLower();

        return stringValue =="true"; //Hack to deal with how deserialisation handles True values.
    }

    //SET BOOLEAN VALUE
    public static bool SetBoolValue(string id, bool value)
    {
        // Called only so that an unknown key is added with value as its default; the stored value
        // is overwritten next anyway.
        RetrieveBoolValue(id, value);

        StoreBoolValue(id, value);

        return value;
    }

    //RETRIEVE STRING VALUE
    public static string RetrieveStringValue(string id)
    {
        CheckValueExists(id, string.Empty);

        string value = saveDataDictionary[id];

        return value;
    }

    //STORE BOOLEAN VALUE
    public static void StoreBoolValue(string id, bool value)
    {
        CheckValueExists(id, "True");

        saveDataDictionary[id] = value.ToString();

        // Every store queues a complete save, so several stores in a row queue several saves, each
        // holding its own snapshot.
        SaveData();
    }

    //STORE INT VALUE
    public static void StoreIntValue(string id, int value)
    {
        CheckValueExists(id, "0");

        saveDataDictionary[id] = value.ToString();

        SaveData();
    }

    //STORE STRING VALUE
    public static void StoreStringValue(string id, string value)
    {
        CheckValueExists(id, string.Empty);

        saveDataDictionary[id] = value;

        SaveData();
    }

    //RETRIEVE LIST VALUE
    public static List<string> RetrieveListValue(string id)
    {
        CheckValueExists(id, string.Empty);

        string stringValue = saveDataDictionary[id];
        // Empty pieces are dropped, so "a,,b" gives two items and an empty string gives an empty
        // list.
        var arrayValue     = stringValue.Split(',');
        var listValue      = new List<string>();

        for (var i = 0; i < arrayValue.Length; i++)
        {
            if (!string.IsNullOrEmpty(arrayValue[i]))
            {
                listValue.Add(arrayValue[i]);
            }
        }

        return listValue;
    }

    //STORE LIST VALUE
    public static void StoreListValue(string id, List<string> stringList)
    {
        CheckValueExists(id, string.Empty);

        string stringValue = string.Empty;

        for(var i= 0; i < stringList.Count; i++)
        {
            // A comma goes between items only, so ["Jungle","Maze"] becomes "Jungle,Maze" and an
            // empty list an empty string; an item holding a comma would come back split.
            string comma = i < stringList.Count-1 ? "," : string.Empty;

            stringValue += stringList[i] + comma;
        }

        saveDataDictionary[id] = stringValue;

        SaveData();
    }

    private static void CheckValueExists(string id, string defaultValue)
    {
        // A missing key takes its defaultList value, or the caller's default with a warning; the
        // addition stays in memory until the next save.
        if (!saveDataDictionary.ContainsKey(id))
        {
            if (!GameSaveDataId.defaultList.ContainsKey(id))
            {
                saveDataDictionary.Add(id, defaultValue);
                Debug.LogWarning("DEFAULTS DICTIONARY DOESN\'T CONTAIN ID: '" + id + "'. ");
            }
            else //Value exists in default list
            {
                saveDataDictionary.Add(id, GameSaveDataId.defaultList[id]);
            }
        }
    }

    public static void DeleteValue(string id)
    {
        // Resets rather than removes: the key stays, holding its default or an empty string, and
        // nothing is saved until the next SaveData call.
        if (saveDataDictionary.ContainsKey(id))
        {
            if (!GameSaveDataId.defaultList.ContainsKey(id))
            {
                saveDataDictionary[id] = string.Empty;
            }
            else //Value exists in default list
            {
                saveDataDictionary[id] = GameSaveDataId.defaultList[id];
            }
        }
    }

    //JSON Serialisers and Deserialisers
    public static Dictionary<string, string> parseJSonToGameSave(string json)
    {
        Dictionary<string, string> gameSaveDict = new Dictionary<string, string>();
        JsonObject jsonObject                   = JsonValue.Parse(json) as JsonObject;
        // Expects {"values":[{"key":"value"},...]} as written by parseGameSaveToJSon; the member
        // is turned back into text and reparsed to get it as a JsonArray.
        JsonArray jsonArray                     = JsonValue.Parse(jsonObject["values"].ToString()) as JsonArray;

        foreach (JsonObject jsonValue in jsonArray)
        {
            // Only the first member of each object is read; the value's text keeps its JSON
            // quotes, and jsonValueToString strips every double quote, including any inside the
            // value.
            string key   = jsonValueToString(jsonValue.Keys.ToArray()[0] + "");
            string value = jsonValueToString(jsonValue.Values.ToArray()[0] + "");

            // A repeated key makes Add throw, which the loader reports as a corrupted save.
            gameSaveDict.Add(key,value);
        }

        return gameSaveDict;
    }

    public static string parseGameSaveToJSon(Dictionary<string, string> saveDataDictionary)
    {
        JsonObject jsonObject = new JsonObject();
        JsonArray jsonArray   = new JsonArray();

        foreach (KeyValuePair<string, string> keyValuePair in saveDataDictionary)
        {
            JsonObject subJsonObject = new JsonObject();

            subJsonObject.Add(keyValuePair.Key, keyValuePair.Value);

            jsonArray.Add(subJsonObject);
        }

        jsonObject.Add("values", jsonArray);

        return jsonObject.ToString();
    }

    private static string jsonValueToString(string jsonString)
    {
        return jsonString.Replace("\"", string.Empty);
    }

    //------------------------ Backwards Compatibility Functions -------------------------

    public static bool HasRobotData(string id)
    {
        return saveDataDictionary.ContainsKey(id);
    }

    //Memu Menu helper. Called multiple times
    //Returns true if the user doesn't have the id(ie. it is a new user)
    public static bool HasUserDrawCard(string cardId)
    {
        if (saveDataDictionary == null)
        {
            return false;
        }

        var id = GameSaveDataId.hasShownCard + "_" + cardId;

        if (saveDataDictionary.ContainsKey(id))
        {
            return RetrieveBoolValue(id);
        }

        //If they don't have the ID then we assume it is a new user.
        return true;
    }

    public static void ResetArenaWins()
    {
        var arenaCount = -3;
        StoreIntValue(GameSaveDataId.ArenaWinCount, arenaCount);
        Debug.Log("ResetArenaWins: GetArenaWinsNormalised = " + GetArenaWinsNormalised());
    }

    public static void IncrementArenaWins()
    {
        var arenaCount = RetrieveIntValue(GameSaveDataId.ArenaWinCount);

        // The count stops at 3, so six calls after a reset take it from -3 to 3 and the normalised
        // value from -1 to 1.
        if (arenaCount < 3)
        {
            ++arenaCount;
            StoreIntValue(GameSaveDataId.ArenaWinCount, arenaCount);
        }
        Debug.Log("IncrementArenaWins: GetArenaWinsNormalised = " + GetArenaWinsNormalised());

    }

    public static float GetArenaWinsNormalised()
    {
        return RetrieveIntValue(GameSaveDataId.ArenaWinCount) / 3.0f;
    }

    public static float GetSFXLevel()
    {
        if (saveDataDictionary == null)
        {
            return 1.0f;
        }
        // Levels are kept on a 0 to 10 scale: a stored 7 gives 0.7, while 15 or -2 clamp to 1 or
        // 0. Before loading, full volume is returned.
        float sfxLevel = RetrieveIntValue(GameSaveDataId.sfxLevel) / 10.0f;
        sfxLevel = Mathf.Clamp(sfxLevel, 0.0f, 1.0f);

        return sfxLevel;
    }

    public static float GetMusicLevel()
    {
        if (saveDataDictionary == null)
        {
            return 1.0f;
        }
        float musicLevel = RetrieveIntValue(GameSaveDataId.musicLevel) / 10.0f;
        musicLevel       = Mathf.Clamp(musicLevel, 0.0f, 1.0f);

        return musicLevel;
    }

    public static List<string> RetrieveOwnedArenaList()
    {
        List<string> ownedArenaIdList = RetrieveListValue(GameSaveDataId.ownedArenaIdList);

        // A user with no owned arenas is given Jungle, and the list is saved so the next call
        // finds it.
        if (ownedArenaIdList.Count == 0) //Make sure the user at least has the starting arena.
        {
            ownedArenaIdList.Add(HexMapId.Jungle.ToString());
            StoreListValue(GameSaveDataId.ownedArenaIdList, ownedArenaIdList);
        }

        return ownedArenaIdList;
    }

    public static bool HasSeenAllMods() {
        // These keys all have "False" in defaultList, so for a missing key the single-argument
        // overload's true default does not apply.
        var hasShownHackCard = RetrieveBoolValue(GameSaveDataId.hasShownHackCard);
        var hasShownGlitchCard = RetrieveBoolValue(GameSaveDataId.hasShownGlitchCard);
        var hasShownSwapCard = RetrieveBoolValue(GameSaveDataId.hasShownSwapCard);
        var hasShownLockCard = RetrieveBoolValue(GameSaveDataId.hasShownLockCard);

        return hasShownHackCard && hasShownGlitchCard && hasShownSwapCard && hasShownLockCard;
    }

    private struct GameSaveQueueItem
    {
        private readonly GameSaveOperation operation;

        private readonly byte[] data;

        private GameSaveQueueItem(GameSaveOperation operation, byte[] data)
        {
            this.operation = operation;
            this.data = data;
        }

        public static GameSaveQueueItem Save(byte[] data)
        {
            return new GameSaveQueueItem(GameSaveOperation.Save, data);
        }

        public static GameSaveQueueItem Load()
        {
            return new GameSaveQueueItem(GameSaveOperation.Load, null);
        }

        public static GameSaveQueueItem Delete()
        {
            return new GameSaveQueueItem(GameSaveOperation.Delete, null);
        }

        public void Execute(ISaveDataApi saveDataApi)
        {

            switch(operation)
            {
                case GameSaveOperation.Load:
                    saveDataApi.LoadData();
                    break;

                case GameSaveOperation.Save:
                    saveDataApi.SaveData(data);
                    break;

                case GameSaveOperation.Delete:
                    saveDataApi.DeleteData();
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }

    private enum GameSaveOperation
    {
        Load,
        Save,
        Delete
    };
}
