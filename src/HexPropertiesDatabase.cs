/*
 * Maps terrain codes and location types to HexProperties assets assigned in the inspector, and can
 * also pick one at random. The integer codes 0-6 mirror the constants above, and both lookups
 * return grass for anything they do not recognize.
 */
using System.Collections.Generic;
using UnityEngine;

public class HexPropertiesDatabase : MonoBehaviour
{
	public const int WaterValue = 0;

	public const int GrassValue = 1;

	public const int GrassAltValue = 2;

	public const int ForestValue = 3;

	public const int MountainValue = 4;

	public const int WallValue = 5;

	public const int BridgeValue = 6;

	public List<HexProperties> hexPropertiesList;

	public HexProperties grassHexProperties;

	public HexProperties grassAltHexProperties;

	public HexProperties forestHexProperties;

	public HexProperties mountainHexProperties;

	public HexProperties waterHexProperties;

	public HexProperties shopHexProperties;

	public HexProperties wallHexProperties;

	public HexProperties bridgeHexProperties;

	public HexProperties edgeFenceHexProperties;

	public HexProperties retrieveRandomHexProperties()
	{
		// Random.Range with ints excludes the upper bound. With an empty list it returns 0, and
		// the index then throws, so the list must not be empty.
		int index = Random.Range(0, hexPropertiesList.Count);
		return hexPropertiesList[index];
	}

	public HexProperties retrieveHexPropertiesFromValue(int value)
	{
		// These literals match the constants above, so changing a constant means changing this
		// chain too. Any other value, such as -1 or 7, returns grass.
		if (value == 0)
		{
			return waterHexProperties;
		}
		if (value == 1)
		{
			return grassHexProperties;
		}
		if (value == 2)
		{
			return grassAltHexProperties;
		}
		if (value == 3)
		{
			return forestHexProperties;
		}
		if (value == 4)
		{
			return mountainHexProperties;
		}
		if (value == 5)
		{
			return wallHexProperties;
		}
		if (value == 6)
		{
			return bridgeHexProperties;
		}
		return grassHexProperties;
	}

	public HexProperties RetrieveHexPropertiesByLocationType(LocationType locationType)
	{
		switch (locationType)
		{
		case LocationType.Grass:
			return grassHexProperties;
		case LocationType.GrassAlt:
			return grassAltHexProperties;
		case LocationType.Forest:
			return forestHexProperties;
		case LocationType.Mountain:
			return mountainHexProperties;
		case LocationType.Water:
			return waterHexProperties;
		case LocationType.Wall:
			return wallHexProperties;
		case LocationType.Bridge:
			return bridgeHexProperties;
		// Fence is reachable only through this switch, not through the integer codes.
		case LocationType.Fence:
			return edgeFenceHexProperties;
		default:
			return grassHexProperties;
		}
	}
}
