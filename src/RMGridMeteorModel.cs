/*
 * Holds the meteor hazard's settings from the map's meteor rank: the chance per turn, the number
 * of meteors and their damage.
 */
using UnityEngine;

public class RMGridMeteorModel
{
    public readonly float turnProb;
    public readonly int numMeteors;
    public readonly int damage;

    private RMGridModel gridModel;

    public RMGridMeteorModel(RMGridModel gridModel)
    {
        this.gridModel = gridModel;

        turnProb = HazardRankManager.RetrieveMeteorTurnProbabilityByRank(gridModel.mapProperties.hazardRankData.meteorRank);
        numMeteors = HazardRankManager.RetrieveMeteorNumMeteorsByRank(gridModel.mapProperties.hazardRankData.meteorRank);
        damage = HazardRankManager.RetrieveMeteorDamageByRank(gridModel.mapProperties.hazardRankData.meteorRank);
	}

    /// <summary>
    /// Rolls a new value on each call, so separate calls are independent and a chance of 0 never
    /// triggers.
    /// </summary>
    public bool CheckIsReady()
    {
        var value = Random.Range(0f, 1f);
        return value < turnProb;
    }
}
