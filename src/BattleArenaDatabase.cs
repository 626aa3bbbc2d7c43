/*
 * Resolves a battle arena view for a map and terrain type. It loads that map's
 * MapLocationProperties asset from Resources once, caches it by map name, and then takes the view
 * component from the location object for the requested terrain.
 */
using System.Collections.Generic;
using UnityEngine;

public class BattleArenaDatabase : MonoBehaviour
{
    /// <summary>
    /// Cache keyed by HexMapId.ToString(), shared by every call to RetrieveLocationProperties.
    /// </summary>
    private Dictionary<string, MapLocationProperties> mapLocationList = new Dictionary<string, MapLocationProperties>();

    public MapLocationProperties RetrieveLocationProperties(HexMapId mapId)
    {
        string mapName = mapId.ToString();
        if (mapLocationList.ContainsKey(mapName))
        {
            return mapLocationList[mapName];
        }else
        {
            // The path is built from the map name, so a map named X loads
            // BattleLocationProperties/XLocationProperties. A failed load gives null, and that
            // null is cached, so later calls return null without retrying.
            MapLocationProperties result = Resources.Load<MapLocationProperties>("BattleLocationProperties/" + mapName + "LocationProperties");
            mapLocationList.Add(mapName, result);
            return result;    
        }
        
    }

    /// <summary>
    /// GrassAlt shares the grass arena and Water uses location_Sea; any other LocationType logs and
    /// falls back to grass. Each call fetches the component again with GetComponent.
    /// </summary>
    public RBArenaView Get(HexMapId arenaId, LocationType location)
    {
        switch (location)
        {
            case LocationType.Grass:
            case LocationType.GrassAlt:
                return RetrieveLocationProperties(arenaId).location_Grass.GetComponent<RBArenaView>();
                
            case LocationType.Forest:
                return RetrieveLocationProperties(arenaId).location_Forest.GetComponent<RBArenaView>();
                
            case LocationType.Mountain:
                return RetrieveLocationProperties(arenaId).location_Mountain.GetComponent<RBArenaView>();
                
            case LocationType.Water:
                return RetrieveLocationProperties(arenaId).location_Sea.GetComponent<RBArenaView>();
                
            case LocationType.Bridge:
                return RetrieveLocationProperties(arenaId).location_Bridge.GetComponent<RBArenaView>();
            default:
                Debug.Log("Arena not found. " + location);
                return RetrieveLocationProperties(arenaId).location_Grass.GetComponent<RBArenaView>();
        }
    }
}
