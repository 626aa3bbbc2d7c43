/*
 * Represents one guard on the grid, with radius and damage from the map's guard rank. On creation
 * it flags the hexes within radius of its coordinate as in the guard radius and subscribes to ring
 * contraction, which it passes on as OnHasToUpdateOutline. Kill clears those radius flags and
 * unsubscribes, after which the model no longer hears of contractions.
 */
using UnityEngine;

public class RMGuardModel
{
    public event System.Action<bool> OnHide;
    public event System.Action OnHasToUpdateOutline;

    public readonly int radius;
    public readonly int damage;

    public AxCoord hexCoord { get; set; }

    public Transform transform { get; private set; }
    public RMGridModel gridModel { get; private set; }

    public bool isHidden { get; private set; }

    public RMGuardModel(RMGridModel gridModel, AxCoord hexCoord)
    {
        this.gridModel = gridModel;
        this.hexCoord = hexCoord;

        radius = HazardRankManager.RetrieveGuardRadiusByRank(gridModel.mapProperties.hazardRankData.guardRank);
        damage = HazardRankManager.RetrieveGuardDamageByRank(gridModel.mapProperties.hazardRankData.guardRank);

        UpdateInGuardRadiusHexList(true);
        gridModel.OnRingContracted += HandleOnRingContracted;
    }

    public void Init(Transform transform)
    {
        this.transform = transform;
    }

    /// <summary>
    /// Clears the flags around the current hexCoord, which can differ from the creation coordinate
    /// if the position has been updated since.
    /// </summary>
    public void Kill()
    {
        UpdateInGuardRadiusHexList(false);
        gridModel.OnRingContracted -= HandleOnRingContracted;
    }

    public void DispatchOnHide(bool isHidden)
    {
        // The flag is stored before listeners run, so handlers that read isHidden see the new
        // value.
        this.isHidden = isHidden;

        if(OnHide != null)
        {
            OnHide(isHidden);
        }
    }

    private void HandleOnRingContracted()
    {
        if(OnHasToUpdateOutline != null)
        {
            OnHasToUpdateOutline();
        }
    }

    /// <summary>
    /// Off-grid coordinates from AxRadius are skipped, so a guard near the edge flags only hexes
    /// that exist.
    /// </summary>
    private void UpdateInGuardRadiusHexList(bool inGuardRadius)
    {
        var coordList = HexMath.AxRadius(hexCoord.V2, radius);
        foreach (var coord in coordList)
        {
            if (!gridModel.isCoordOnBounds(coord))
            {
                continue;
            }

            var hexData = gridModel.RetrieveHexData(coord);
            hexData.SetInGuardRadius(inGuardRadius);
        }
    }
}
