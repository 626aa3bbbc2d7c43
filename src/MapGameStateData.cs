/*
 * Defines the serializable records that describe a tournament map run: tournament progress, the
 * hex grid with its hazards and per-hex content, the current turn, and robot entries with health,
 * money, map energy and augments. The types only hold data. The four Has* properties on a hex work
 * out presence from whether an optional sub-record or the narrative id is set.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class MapGameStateData {
    public TournamentStateData tournamentStateData;
    public GridStateData gridStateData;

    public int currentTurnIndex;
    public List<RobotUserStateData> robotStateDataList;
    public List<RobotUserStateData> tournament8Arena1PlayerRobots;
}

[Serializable]
public class RobotUserStateData {

    public bool isAI;

    public string name;
    public string characterId;
    public string arenaRobotId;

    public SerializableVector2 mapPosition;

    public int health; 
    public int maxHealth;
    public int money;

    public int receivedDamage;
    public int inflictedOverkill;
    public int earnedMoney;

    public string archEnemyId;

    public int initialMapEnergy;
    public int currentMapEnergy;

    public int maxEquippedAugments;
    public List<RobotAugmentStateData> augmentStateDataList;
}

[Serializable]
public class RobotAugmentStateData {
    public string id;
    public int chargeValue;
    public int usedValue;
    public bool isEquipped;

    public string shopId;
}

[Serializable]
public class TournamentStateData {
    public string tournamentId;
    public int currentArenaIndex;

    public List<string> specialBoostIdList;
}

[Serializable]
public class GridStateData {
    public MapPropertiesStateData mapProperties;
    public List<GridHexStateData> hexList;

    public SerializableVector2 cloudCurrentHexCoord;
    public SerializableVector2 stormCurrentHexCoord;
    public int ringCurrentTurn;
    public bool stormIsReady;
    public List<SerializableVector2> guardPositionList;
}
[Serializable]
public class GridHexStateData {

    public SerializableVector2 axCoord;
    public string locationType;      
    public bool hasFog;
    public bool hasDiversion;

    public string narrativeId;

    /// <summary>
    /// The three sub-records are optional. A null reference means the hex has none of that content,
    /// which is what HasDeathHex, HasShop and HasTreasure test.
    /// </summary>
    public GridDeathHexStateData deathHexData;
    public GridHexShopStateData shopData;
    public GridHexTreasureStateData treasureData;

    public bool HasShop {
        get {
            return shopData != null;
        }
    }

    public bool HasTreasure {
        get {
            return treasureData != null;
        }
    }

    /// <summary>
    /// Unlike the other Has* checks, this one tests a string, so both a null and an empty id mean
    /// no narrative.
    /// </summary>
    public bool HasNarrative {
        get {
            return !string.IsNullOrEmpty(narrativeId);
        }
    }

    public bool HasDeathHex {
        get {
            return deathHexData != null;
        }
    }
}

[Serializable]
public class GridHexTreasureStateData {
    public string type;
    public bool isRecursive;
}

[Serializable]
public class GridHexShopStateData {

    public string id;

    public List<string> augmentIdList;
    public List<string> soldOutAgumentList;
    public int healthPrice;

    public float buyPricePercentage;
    public float sellPricePercentage;
    public float upgradePricePercentage;

}

[Serializable]
public class GridDeathHexStateData {
    public SerializableVector2 hexCoord;
    public string robotId;

}
