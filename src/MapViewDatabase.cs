/*
 * Looks up the prefabs that the hex map view instantiates. Fields assigned in the Unity Inspector
 * are returned by switch-based lookups keyed by map id, hazard id string or move-hex type. Terrain
 * hex prefabs come from a per-map HexMapProperties asset, which is loaded from Resources the first
 * time a map is asked for and kept in a dictionary keyed by the map id's enum name.
 * retrieveHexPrefabById relies on RetrieveHexMapPropertiesByMapId having filled that cache before
 * it reads its fallback hex. Each switch answers an unknown id with a fixed default field instead
 * of throwing, and two of them also log an error.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapViewDatabase : MonoBehaviour
{
    /// <summary>
    /// Cache of loaded HexMapProperties keyed by HexMapId.ToString(), so each map's asset is
    /// requested from Resources at most once per instance of this component.
    /// </summary>
    private Dictionary<string, HexMapProperties> mapPropertiesList = new Dictionary<string, HexMapProperties>();

    /// <summary>
    /// The public GameObject fields here and below are prefab references set in the Inspector; the
    /// Header attributes only group them there and have no effect at runtime.
    /// </summary>
    public GameObject gridView;
    public GameObject gridHex;
    public GameObject gamePadCursor;
    [Header("MAP")]
    public GameObject robotHealthView;
    public GameObject deepCloneAnimator;
    public GameObject shockwaveFX;

    [Header("GRID HAZARDS")]
    public GameObject gridCloudView;
    public GameObject gridStormView;
    public GameObject gridGuardView;

    [Header("GRID HAZARD FXs")]
    public GameObject meteorFX;
    public GameObject currentFX;

    [Header("GRID HEXES")]
    
    public GameObject moveHex_Standard;
    public GameObject moveHex_Invalid;
    public GameObject moveHex_Player;
    public GameObject moveHex_Enemy;
    public GameObject hex_Radar;
    public GameObject hex_Beacon;
    public GameObject hex_Teleport;

    public GameObject hexDanger;
    public GameObject hexTreasure;
    public GameObject hexDiversion;
    public GameObject hexNarrative;
    public GameObject hexNarrativeNew;
    public GameObject hexBattleDeath;
    public GameObject hexDarkness;
    public GameObject hexFoggy;
    public GameObject hexNightVision;
    public GameObject hexStorm;
    public GameObject hexOutline;

    [Header("GRID BACKGROUNDS")]
    public GameObject regularBackground;
    public GameObject fogBackground;
    public GameObject nightBackground;

    [Header("ARENA INTRO DISCS")]
    public GameObject tutorialArenaDisc;
    public GameObject forestArenaDisc;
    public GameObject iceArenaDisc;
    public GameObject desertArenaDisc;
    public GameObject lunarArenaDisc;
    public GameObject underWaterArenaDisc;

    [Header("ARENA PROPERTIES TAGS")]
    public GameObject fogOfWarTag;
    public GameObject ringOfDeathTag;
    public GameObject acidCloudTag;
    public GameObject nightTag;
    public GameObject stormTag;
    public GameObject guardsTag;
    public GameObject currentTag;
    public GameObject earthquakeTag;
    public GameObject meteorTag;

    [Header("HAZARD TOKENS")]
    public GameObject fogOfWarToken;
    public GameObject ringOfDeathToken;
    public GameObject acidCloudToken;
    public GameObject nightToken;
    public GameObject stormToken;
    public GameObject guardsToken;
    public GameObject currentToken;
    public GameObject earthquakeToken;
    public GameObject meteorToken;

    /// <summary>
    /// Maps a map id to its arena intro disc; Jungle maps to the forest disc, and any id without a
    /// case, such as None, also gets the forest disc.
    /// </summary>
    public GameObject RetrieveArenaIntroDiscByMapId(HexMapId mapId)
    {
        switch (mapId)
        {
            case HexMapId.Tutorial:
                {
                    return this.tutorialArenaDisc;
                }
            case HexMapId.Jungle:
                {
                    return this.forestArenaDisc;
                }
            case HexMapId.Ice:
                {
                    return this.iceArenaDisc;
                }
            case HexMapId.Desert:
                {
                    return this.desertArenaDisc;
                }
            case HexMapId.Lunar:
                {
                    return this.lunarArenaDisc;
                }
            case HexMapId.UnderWater:
                {
                    return this.underWaterArenaDisc;
                }
            default:
                {
                    return this.forestArenaDisc;
                }
        }
    }

    /// <summary>
    /// Hazard ids are matched as exact, case-sensitive strings, so "fog" or a null id falls through
    /// to the default and returns the fog-of-war tag, the same result as "Fog".
    /// </summary>
    public GameObject RetrieveArenaIntroTagByHazardId(string hazardId)
    {
        switch (hazardId)
        {
            case "Fog":
                {
                    return this.fogOfWarTag;
                }
            case "Ring":
                {
                    return this.ringOfDeathTag;
                }
            case "Cloud":
                {
                    return this.acidCloudTag;
                }
            case "Night":
                {
                    return this.nightTag;
                }
            case "Storm":
                {
                    return this.stormTag;
                }
            case "Guards":
                {
                    return this.guardsTag;
                }
            case "Current":
                {
                    return this.currentTag;
                }
            case "Earthquake":
                {
                    return this.earthquakeTag;
                }
            case "Meteor":
                {
                    return this.meteorTag;
                }
            default:
                {
                    return this.fogOfWarTag;
                }
        }
    }

    /// <summary>
    /// Uses the same hazard id strings and the same fog-of-war default as
    /// RetrieveArenaIntroTagByHazardId, so a new hazard needs a case in both switches for its tag
    /// and its token to match.
    /// </summary>
    public GameObject RetrieveHazardTokenByHazardId(string hazardId)
    {
        switch (hazardId)
        {
            case "Fog":
                {
                    return this.fogOfWarToken;
                }
            case "Ring":
                {
                    return this.ringOfDeathToken;
                }
            case "Cloud":
                {
                    return this.acidCloudToken;
                }
            case "Night":
                {
                    return this.nightToken;
                }
            case "Storm":
                {
                    return this.stormToken;
                }
            case "Guards":
                {
                    return this.guardsToken;
                }
            case "Current":
                {
                    return this.currentToken;
                }
            case "Earthquake":
                {
                    return this.earthquakeToken;
                }
            case "Meteor":
                {
                    return this.meteorToken;
                }
            default:
                {
                    return this.fogOfWarToken;
                }
        }
    }

    /// <summary>
    /// Picks one terrain prefab for a hex: the LocationType selects a list on the map's
    /// HexMapProperties, and one entry is chosen at random, so repeated calls for the same tile
    /// type can return different variants.
    /// </summary>
    public GameObject retrieveHexPrefabById(HexMapId mapId, LocationType hexType)
    {
        HexMapProperties mapProperties = this.RetrieveHexMapPropertiesByMapId(mapId);
        // Starts empty so that an unhandled LocationType, which only logs, reaches the fallback
        // below instead of indexing a list.
        List<GameObject> candidates = new List<GameObject>();

        switch (hexType)
        {
            case LocationType.Grass:
                {
                    candidates = mapProperties.hex_Low1; 
                    break;
                }
            case LocationType.GrassAlt:
                {
                    candidates = mapProperties.hex_Low2;
                    break;
                }
            case LocationType.Forest:
                {
                    candidates = mapProperties.hex_Medium;
                    break;
                }
            case LocationType.Mountain:
                {
                    candidates = mapProperties.hex_High;
                    break;
                }
            case LocationType.Water:
                {
                    candidates = mapProperties.hex_Sea;
                    break;
                }
            case LocationType.Shop:
                {
                    candidates = mapProperties.hex_Shop;
                    break;
                }
            case LocationType.Wall:
                {
                    candidates = mapProperties.hex_Wall;
                    break;
                }
            case LocationType.Bridge:
                {
                    candidates = mapProperties.hex_Bridge;
                    break;
                }
            case LocationType.Fence:
                {
                    candidates = mapProperties.hex_Fence;
                    break;
                }
            default:
                {
                    Debug.LogError("(MapViewDatabase) There is no Hex Prefab for ID: " + hexType);
                    break;
                }
        }
        if (candidates.Count > 0)
        {
            // Random.Range with int arguments excludes the upper bound; with three candidates it
            // returns 0, 1 or 2, each equally likely.
            int rndIndex = Random.Range(0, candidates.Count);
            return candidates[rndIndex];
        }
        // Fallback for an unhandled type or an empty candidate list: the first low-ground hex of
        // the map. It reads the dictionary directly, which works because the
        // RetrieveHexMapPropertiesByMapId call above has already cached this map's entry.
        return this.mapPropertiesList[mapId.ToString()].hex_Low1[0].gameObject;
    }

    /// <summary>
    /// Returns the cached properties for a map, loading them on first use from the path
    /// MapProperties/&lt;Name&gt;MapProperties; for example, HexMapId.Ice loads
    /// "MapProperties/IceMapProperties". The result is stored before returning, so later calls for
    /// the same id skip the load.
    /// </summary>
    public HexMapProperties RetrieveHexMapPropertiesByMapId(HexMapId mapId)
    {
        string mapIdString = mapId.ToString();
        if (this.mapPropertiesList.ContainsKey(mapIdString))
        {
            return this.mapPropertiesList[mapIdString];
        }

        HexMapProperties mapProperties = Resources.Load<HexMapProperties>("MapProperties/" + mapIdString + "MapProperties");
        this.mapPropertiesList.Add(mapIdString, mapProperties);
        return this.mapPropertiesList[mapIdString];
    }

    /// <summary>
    /// Returns the move-highlight hex prefab for a move type; an unlisted type logs an error and
    /// returns the standard prefab instead.
    /// </summary>
    public GameObject retrieveMoveHexPrefabByType(HexMoveData.Types hexType)
    {
        switch (hexType)
        {
            case HexMoveData.Types.Standard:
                {
                    return this.moveHex_Standard;
                }
            case HexMoveData.Types.Invalid:
                {
                    return this.moveHex_Invalid;
                }
            case HexMoveData.Types.Player:
                {
                    return this.moveHex_Player;
                }
            case HexMoveData.Types.Enemy:
                {
                    return this.moveHex_Enemy;
                }
            default:
                {
                    Debug.LogError("(MapViewDatabase) There is no Move Hex Prefab for Type: " + hexType);
                    return this.moveHex_Standard;
                }
        }
    }
}
