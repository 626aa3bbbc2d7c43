/*
 * Saves one MapGameStateData under a fixed key by serializing it to bytes, encoding the bytes as
 * Base64 text and storing the string. Loading reverses these steps, and deleting overwrites the
 * key with an empty string.
 */
using UnityEngine;
using System;

public class MapGameStateDataManager {

	private static string gameSaveManagerPath = "MapGameStateData";

	public static MapGameStateData LoadMapGameStateData() {
		string base64Serialized = GameSaveManager.RetrieveStringValue (gameSaveManagerPath);

		// A null or empty stored string, including the empty value written by DeleteGameStateData,
		// means there is no saved state, and the method returns null.
		if(!string.IsNullOrEmpty(base64Serialized))
		{
			// A stored string that is not valid Base64 makes FromBase64String throw a
			// FormatException.
			byte[] bytes = Convert.FromBase64String (base64Serialized);
			return BynarySerializer.ReadFromBinaryArray<MapGameStateData> (bytes);
		}

		return null;
	}

	public static void SaveStateData(MapGameStateData mapGameStateData) {
		byte[] bytes = BynarySerializer.WriteToBinaryArray<MapGameStateData> (mapGameStateData);
		string base64Serialized = Convert.ToBase64String(bytes);

		GameSaveManager.StoreStringValue (gameSaveManagerPath, base64Serialized);
	}

	public static void DeleteGameStateData() {
		GameSaveManager.StoreStringValue (gameSaveManagerPath, string.Empty);
	}
}

/// <summary>
/// Holds the map condition flags for one arena plus its reward, marked for Unity serialization.
/// </summary>
[System.Serializable]
public class MapPropertiesStateData {
	
	[SerializeField]
	public string arenaId;
	
	[SerializeField]
	public bool hasFog;
	
	[SerializeField]
	public bool hasRing;
	
	[SerializeField]
	public bool hasCloud;
	
	[SerializeField]
	public bool hasNight;
	
	[SerializeField]
	public bool hasStorm;
	
	[SerializeField]
	public bool hasGuards;
	
	[SerializeField]
	public bool hasEarthquake;
	
	[SerializeField]
	public bool hasCurrent;
	
	[SerializeField]
	public bool hasMeteor;
	
	[SerializeField]
	public int reward;    
}
