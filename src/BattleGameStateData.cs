/*
 * Holds a snapshot of a battle in progress as plain serializable records and stores it under one
 * save key: per-robot state with its card list and five card slots, plus the map, location type,
 * round and turn. BattleGameStateDataManager turns the whole object into bytes, then Base64 text,
 * for GameSaveManager, and reverses that chain to load it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class BattleGameStateData {
	public BattleStateData battleStateData;
	public List<BattleRobotStateData> robotStateDataList;
}

[Serializable]
public class BattleRobotStateData {

	public string arenaRobotId;

	public int energy;

	public int money;
	public int damageBonusValue;
	public int overkillBonusValue;
	public int cashTokenCash;
	public int chainBonusValue;

	public List<BattleCardStateData> cardList;

	public BattleSlotStateData attackTopSlot; 
	public BattleSlotStateData attackBottomSlot; 
	public BattleSlotStateData defenceTopSlot;
	public BattleSlotStateData defenceBottomSlot; 
	public BattleSlotStateData boostSlot; 

}

[Serializable]
public class BattleCardStateData {
	
	public string cardType;
	public int cardFuel;

}

[Serializable]
public class BattleSlotStateData {
	public string cardType;
	public bool isFilled;
	public int slotFuel;
}

[Serializable]
public class BattleStateData {

	public string mapId;
	public string locationType;
    public int currentRoundIndex;
    public int currentTurnIndex;

}
public class BattleGameStateDataManager {

	static string gameSaveManagerPath = "BattleGameStateData";

	/// <summary>
	/// Returns null when nothing is stored or the stored text is empty, which is also the state
	/// DeleteGameStateData leaves. Otherwise it decodes Base64 and deserializes, so text that is
	/// not valid Base64 throws a FormatException.
	/// </summary>
	public static BattleGameStateData LoadBattleGameStateData() {
		string gameSaveManagerString = GameSaveManager.RetrieveStringValue(gameSaveManagerPath);
		if (!string.IsNullOrEmpty(gameSaveManagerString)) {
			byte[] gameSaveManagerBytes = System.Convert.FromBase64String(gameSaveManagerString);
			return BynarySerializer.ReadFromBinaryArray<BattleGameStateData>(gameSaveManagerBytes);
		}
		return null;
	}

	public static void SaveBattleGameStateData(BattleGameStateData battleGameStateData) {
		byte[] gameSaveManagerBytes = BynarySerializer.WriteToBinaryArray(battleGameStateData);
		string gameSaveManagerString = System.Convert.ToBase64String(gameSaveManagerBytes);
		GameSaveManager.StoreStringValue(gameSaveManagerPath, gameSaveManagerString);
	}

	public static void DeleteGameStateData() {
		// Writes an empty string instead of removing the key; LoadBattleGameStateData reads that
		// as no save.
		GameSaveManager.StoreStringValue(gameSaveManagerPath,string.Empty);
	}

}
