/*
 * Assigns a value from 0 to 4 to each hex of a map. Create seeds 50 regions at random hexes with
 * values cycling 0 through 4, gives every hex the value of its nearest seed, then shifts each
 * value by up to two steps using Perlin noise sampled at the hex's world position. The returned
 * dictionary is keyed by MapShapeGenerator.CreateHexId.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapHexGenerator
{
    const int numRegions = 50;

    RMGridModel grid;
    Dictionary<string, RandomMapHexData> hexDataList = new Dictionary<string, RandomMapHexData>();
    List<RegionData> regionList = new List<RegionData>();

    public Dictionary<string, RandomMapHexData> Create(RMGridModel grid, List<AxCoord> coordList)
    {
        this.grid = grid;

        foreach (var coord in coordList)
        {
            var hexData = new RandomMapHexData(coord);
            // A repeated coordinate in coordList makes Dictionary.Add throw, so coordinates must
            // be distinct.
            hexDataList.Add(MapShapeGenerator.CreateHexId(coord), hexData);
        }

        var index = 0;
        for (var i = 0; i < numRegions; i++)
        {
            // Region i gets i % 5, so the 50 seeds hold ten of each value; the same hex can be
            // drawn by several seeds, and the later seed's value wins there.
            var value = i % 5;
            index = Random.Range(0, coordList.Count);
            var coord = coordList[index];
            var hexData = hexDataList[MapShapeGenerator.CreateHexId(coord)];

            hexData.value = value;

            var regionData = new RegionData();
            regionData.value = value;
            regionData.hexList = new List<RandomMapHexData>();
            regionData.hexList.Add(hexData);
            regionData.centerHex = hexData;

            regionList.Add(regionData);
        }

        RecalculateRegionList(coordList);

        foreach (var keyValuePair in hexDataList)
        {
            var hexData = keyValuePair.Value;

            // Noise is sampled at world X and Z, so neighbouring hexes get nearby samples and
            // similar shifts.
            var position = grid.HexToWorld(hexData.hexCoord).XZ();
            var sample = Mathf.PerlinNoise(position.x, position.y);
            hexData.value = CalculateNewValue(sample, hexData.value);
        }

        return hexDataList;
    }

    int CalculateNewValue(float sample, int value)
    {
        int newValue = value;

        // Example: value 3 with sample 0.9 falls in the last branch, giving 5, which the clamp
        // below cuts to 4.
        if (sample < 0.15f)
        {
            newValue = value - 2;
        }
        else if (sample < 0.35f)
        {
            newValue = value - 1;
        }
        else if (sample < 0.65f)
        {
            newValue = value;
        }
        else if (sample < 0.85f)
        {
            newValue = value + 1;
        }
        else
        {
            newValue = value + 2;
        }

        newValue = Mathf.Clamp(newValue, 0, 4);

        return newValue;
    }

    void RecalculateRegionList(List<AxCoord> coordList)
    {
        foreach (var coord in coordList)
        {
            // Strict < keeps the earliest region on ties, e.g. a hex 3 away from the seeds of both
            // region 2 and region 7 joins region 2.
            var minDistance = 99999;
            RegionData chosenRegion = null;
            foreach (var regionData in regionList)
            {
                var distance = HexMath.AxDistance(coord.V2, regionData.centerHex.hexCoord.V2);

                if (distance < minDistance)
                {
                    minDistance = distance;
                    chosenRegion = regionData;
                }
            }

            var tempHex = hexDataList[MapShapeGenerator.CreateHexId(coord)];
            chosenRegion.hexList.Add(tempHex);
            tempHex.value = chosenRegion.value;
        }
    }
}

public class RegionData
{
    public int value;
    public RandomMapHexData centerHex;
    public List<RandomMapHexData> hexList;
}


public class RandomMapHexData
{
    public int value;
    public AxCoord hexCoord;
    public IRegion region;

    public RandomMapHexData(AxCoord hexCoord)
    {
        this.hexCoord = hexCoord;
    }

    public RandomMapHexData(AxCoord hexCoord, int value)
    {
        this.value = value;
        this.hexCoord = hexCoord;
    }
}
