/*
 * Converts between lists and System.Json arrays through caller-supplied per-item converters, with
 * shortcuts for string lists.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Json;

public static class JsonDataHelper
{
    #region DataToJson

    public static JsonArray DataListToJsonArray<T>(
        List<T> dataList, Func<T, JsonValue> parseDataToJsonFunc)
    {
        JsonArray jsonArray = new JsonArray();

        foreach (T data in dataList)
        {
            jsonArray.Add(parseDataToJsonFunc(data));
        }
        return jsonArray;
    }

    #endregion
    #region JsonToData

    /// <summary>
    /// Keeps the array order and adds whatever the converter returns.
    /// </summary>
    public static List<T> JsonArrayToDataList<T>(
        JsonArray jsonArray, Func<JsonValue, T> parseJsonToDataFunc)
    {
        List<T> dataList = new List<T>();

        foreach (JsonValue jsonValue in jsonArray)
        {
            dataList.Add(parseJsonToDataFunc(jsonValue));
        }

        return dataList;
    }

    public static List<string> JsonArrayToStringList(JsonArray jsonArray)
    {
        List<string> dataList = new List<string>();

        foreach (JsonValue jsonValue in jsonArray)
        {
            // ToString gives the JSON text, so a string element arrives in quotes. The quotes are
            // stripped, and entries rejected by IsNullOrEmpty are skipped, so the list can be
            // shorter than the array.
            string stringValue = JsonValueToString(jsonValue.ToString());

            if (!stringValue.IsNullOrEmpty())
            {
                dataList.Add(stringValue);
            }
        }

        return dataList;
    }
    #endregion

    #region String To Json Array
    public static JsonArray StringListToJsonArray(List<string> stringList)
    {
        // Each string becomes a JSON string primitive, so plain strings come back unchanged
        // through JsonArrayToStringList.
        return DataListToJsonArray<string>(stringList, (string s) =>
        {
            return new JsonPrimitive(s);
        });
    }
    #endregion

    // Remove special characters

    public static string JsonValueToString(string jsonString)
    {
        // Removes every double quote, including any inside the value, not only the surrounding
        // pair.
        return jsonString.Replace("\"", string.Empty);
    }
}
