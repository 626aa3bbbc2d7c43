/*
 * Holds the earthquake's per-turn chance from the map's earthquake rank; CheckIsReady rolls a
 * fresh value from 0 to 1 on each call and reports ready when it falls below that chance.
 */
using UnityEngine;

public class RMGridEarthquakeModel
{
    private readonly float turnProb;

    private RMGridModel gridModel;

    public RMGridEarthquakeModel(RMGridModel gridModel)
    {
        this.gridModel = gridModel;

        turnProb = HazardRankManager.RetrieveEarthquakeTurnProbabilityByRank(gridModel.mapProperties.hazardRankData.earthquakeRank);
    }

    public bool CheckIsReady()
    {
        var value = Random.Range(0f, 1f);
        return value < turnProb;
    }
}
