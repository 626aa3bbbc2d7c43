using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Places the rank's number of guards on random hexes at game start.
/// </summary>
public class RMGridGuardModel
{
    private readonly int numGuards;

    public Game game { get; private set; }
    public RMGridModel gridModel { get; private set; }

    public List<RMGuardModel> guardModelList { get; private set; }

    public RMGridGuardModel(Game game, RMGridModel gridModel)
    {
        this.game = game;
        this.gridModel = gridModel;

        numGuards = HazardRankManager.RetrieveNumGuardsByRank(gridModel.mapProperties.hazardRankData.guardRank);
        CreateGuardList();
    }

    private void CreateGuardList()
    {
        // Candidate hexes exclude everything within 3 hexes of an AI robot, so no guard starts
        // near one.
        var hexDataList = new List<HexData>(gridModel.hexList.Values);

        for (var i = 0; i < game.userList.Count; i++)
        {
            var user = game.userList[i];
            if (!user.IsAI)
            {
                continue;
            }

            var neighbourList = gridModel.RetrieveHexDataListInRadius(user.Robot.mapHexCoord, 3);
            for (var j = 0; j < neighbourList.Count; j++)
            {
                var hexData = neighbourList[j];
                hexDataList.Remove(hexData);
            }
        }

        guardModelList = new List<RMGuardModel>();
        for (var i = 0; i < numGuards; i++)
        {
            AxCoord coord;
            HexData randomHexData;

            // A guard for which no hex is left in the pool is not placed; the warning stands for it.
            if (hexDataList.Count == 0)
            {
                Debug.LogWarning("CAN'T FIND A HEX FOR GUARD: " + i);
                continue;
            }

            // Retries until a hex holds no treasure, narrative or shop and does not border a
            // bridge or wall. Each tried hex is dropped from the pool; once no hex left in it is
            // empty with energy at most 3, the draw returns whichever it drew last. When the pool
            // empties, the last hex drawn is used anyway, even if it fails those tests.
            do
            {
                coord = gridModel.RetrieveRandomCoord(hexDataList, 3);
                randomHexData = gridModel.RetrieveHexData(coord);
                hexDataList.Remove(randomHexData);
                if (hexDataList.Count == 0)
                {
                    Debug.LogWarning("CAN'T FIND A HEX FOR GUARD: " + i);
                    break;
                }
            } while (randomHexData.HasTreasure ||
                randomHexData.HasNarrative ||
                randomHexData.IsShop ||
                randomHexData.IsNextToBridgeOrWall);

            var guardModel = new RMGuardModel(gridModel, coord);
            guardModelList.Add(guardModel);
        }
    }

    /// <summary>
    /// Positions are matched to guards by index; extra positions are ignored and guards with no
    /// matching position keep their coordinate. The guard-radius flags on hexes are not moved.
    /// </summary>
    public void UpdateGuardPositionList(List<Vector2> positionList)
    {
        for (var i = 0; i < positionList.Count; i++)
        {
            if (i >= guardModelList.Count)
            {
                continue;
            }

            var position = positionList[i];
            guardModelList[i].hexCoord = new AxCoord(position);
        }
    }

    /// <summary>
    /// The guard hazard is active whenever at least one guard exists.
    /// </summary>
    public bool CheckIsReady()
    {
        Debug.Log("CheckIsReady: guard count is " + guardModelList.Count);
        return guardModelList.Count > 0;
    }
}
