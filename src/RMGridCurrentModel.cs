/*
 * Holds the current hazard's per-turn chance and distance from the map's current rank.
 * CheckIsReady rolls once per call and succeeds when the roll falls below turnProb, so a chance of
 * 0.25 succeeds on about one call in four.
 */
using UnityEngine;

public class RMGridCurrentModel
{
    public readonly float turnProb;
    public readonly int distance;

    private RMGridModel gridModel;

    public RMGridCurrentModel(RMGridModel gridModel)
    {
        this.gridModel = gridModel;

        turnProb = HazardRankManager.RetrieveCurrentTurnProbabilityByRank(gridModel.mapProperties.hazardRankData.currentRank);
        distance = HazardRankManager.RetrieveCurrentDistanceByRank(gridModel.mapProperties.hazardRankData.currentRank);
    }

    public bool CheckIsReady()
    {
        var value = Random.Range(0f, 1f);
        return value < turnProb;
    }
}
