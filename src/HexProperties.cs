/*
 * Asset describing one hex type through its location type, energy and FX flag. It also offers
 * static helpers that build a localized hex name, pick a random map id, and compute terrain gain
 * between two hexes. Two further helpers parse map id and location type strings, each through its
 * own cache that is filled on first use.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HexProperties : ScriptableObject
{
    public static HexMapId[] ArenaIdList = new HexMapId[]
    {
        HexMapId.Jungle,
        HexMapId.Ice,
        HexMapId.Desert,
        HexMapId.Lunar,
        HexMapId.UnderWater
    };

    /// <summary>
    /// Shared by all instances and filled with every HexMapId name on the first ParseHexMapId call.
    /// </summary>
    private static Dictionary<string, HexMapId> stringToEnumMapIdDictionary = new Dictionary<string, HexMapId>();

    private static Dictionary<string, LocationType> stringToEnumLocationTypeDictionary = new Dictionary<string, LocationType>();

    public LocationType type;

    public int energy;

    public bool hasFX;

    /// <summary>
    /// Builds the key rb_&lt;map&gt;_&lt;type&gt;_hex_name from lower-cased enum names and looks it
    /// up in the localized text database; for example, map Ice gives a key starting rb_ice_.
    /// </summary>
    public static string RetrieveHexName(HexMapId mapId, LocationType hexType)
    {
        string arg = mapId.ToString().ToLower();
        string arg2 = hexType.ToString().ToLower();
        return MonoSingleton<LocalizedTextDatabase>.Instance.Get(string.Concat(new object[]
        {
            "rb_",
            arg,
            "_",
            arg2,
            "_hex_name"
        }));
    }

    /// <summary>
    /// Picks only Jungle, Ice or Desert, so Lunar and UnderWater from ArenaIdList are never
    /// returned; the int overload of Random.Range excludes its maximum, so the index is 0 to 2.
    /// </summary>
    public static HexMapId RetrieveRandomMapId()
    {
        List<HexMapId> list = new List<HexMapId>
        {
            HexMapId.Jungle,
            HexMapId.Ice,
            HexMapId.Desert
        };
        int index = UnityEngine.Random.Range(0, list.Count);
        return list[index];
    }

    public static HexMapId ParseHexMapId(string mapId)
    {
        // The cache is built once, on the first call, while it is still empty.
        if (HexProperties.stringToEnumMapIdDictionary.Count == 0)
        {
            HexMapId[] array = (HexMapId[])Enum.GetValues(typeof(HexMapId));
            for (int i = 0; i < array.Length; i++)
            {
                HexMapId hexMapId = array[i];
                HexProperties.stringToEnumMapIdDictionary.Add(hexMapId.ToString(), hexMapId);
            }
        }
        // The lookup is an exact, case-sensitive match against enum names, and an unknown string
        // throws KeyNotFoundException.
        return HexProperties.stringToEnumMapIdDictionary[mapId];
    }

    public static LocationType ParseLocationType(string locationType)
    {
        if (HexProperties.stringToEnumLocationTypeDictionary.Count == 0)
        {
            LocationType[] array = (LocationType[])Enum.GetValues(typeof(LocationType));
            for (int i = 0; i < array.Length; i++)
            {
                LocationType locationTypeValue = array[i];
                HexProperties.stringToEnumLocationTypeDictionary.Add(locationTypeValue.ToString(), locationTypeValue);
            }
        }
        // The same rules apply as for map ids: exact enum names only, and anything else throws
        // KeyNotFoundException.
        return HexProperties.stringToEnumLocationTypeDictionary[locationType];
    }

    public static int CalculateTerrainGain(HexData hexData1, HexData hexData2)
    {
        // The result is how far hexData1's TerrainGain exceeds hexData2's, clamped from 0 to
        // hexData1's gain; for example, 3 against 1 gives 2, and 1 against 3 gives 0.
        return Mathf.Clamp(hexData1.TerrainGain - hexData2.TerrainGain, 0, hexData1.TerrainGain);
    }
}
