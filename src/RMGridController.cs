/*
 * Builds the move-highlight data for a selected robot, pushes it to the grid model and sets the
 * end-turn button's ready state from it. ShowHighlightedHexes classifies the robot's candidate
 * hexes, adds the given own hex and collects adjacent AI robots. HideHighlightedHexes resets the
 * same state to empty, and hexMoveDataList stays public after each call.
 */
using System.Collections.Generic;

public class RMGridController : MVCControllerBase<RMGridModel>
{
    public List<HexMoveData> hexMoveDataList;

    public RMGridController(RMScene scene, RMGridModel gridModel)
    {
        this.scene = scene;
        this.gridModel = gridModel;
    }

    public RMScene scene { get; private set; }
    public RMGridModel gridModel { get; private set; }

    public void ShowHighlightedHexes(AxCoord hexCoord, RMRobotController robotController, bool showEndTurnIsReady)
    {
        // A fresh list on each call, so entries never pile up across selections.
        hexMoveDataList = new List<HexMoveData>();

        var candidateHexes = robotController.RetrieveCanMoveToHexList();
        for (int i = 0; i < candidateHexes.Count; i++)
        {
            var targetHex = candidateHexes[i];
            HexMoveData hexMoveData;
            // Candidates the robot cannot walk on stay in the list as Invalid rather than being
            // dropped.
            if (robotController.CanWalkOnHex(targetHex))
            {
                hexMoveData = new HexMoveData(HexMoveData.Types.Standard, candidateHexes[i].hexCoord);
            }
            else
            {
                hexMoveData = new HexMoveData(HexMoveData.Types.Invalid, candidateHexes[i].hexCoord);
            }
            hexMoveDataList.Add(hexMoveData);
        }

        var playerHexCoordinate = new HexMoveData(HexMoveData.Types.Player, hexCoord);
        hexMoveDataList.Add(playerHexCoordinate);

        List<AxCoord> enemyHexCoords = new List<AxCoord>();
        // Enemies are found around hexCoord, not around the robot's own recorded position.
        var neighbours = model.retrieveNeighbours(hexCoord);
        for (int i = 0; i < neighbours.Count; i++)
        {
            var neighbourHexData = model.RetrieveHexData(neighbours[i]);
            if (neighbourHexData.HasAIRobot)
            {
                enemyHexCoords.Add(neighbourHexData.hexCoord);
            }
        }

        // Ready only when the caller allows it and the unit has neither candidate hexes nor
        // adjacent enemies; for example, allowed with 0 candidates and 1 adjacent enemy gives
        // false.
        var unitCanMove = candidateHexes.Count > 0;
        var unitIsAdjacentToEnemies = enemyHexCoords.Count > 0;
        scene.view.sceneUIView.endTurnButton.SetReady(showEndTurnIsReady && !unitCanMove && !unitIsAdjacentToEnemies);

        gridModel.UpdateMoveRadius(hexMoveDataList, enemyHexCoords);
    }

    public void HideHighlightedHexes()
    {
        // Reset to an empty list rather than null, so readers can still enumerate it.
        hexMoveDataList = new List<HexMoveData>();
        scene.view.sceneUIView.endTurnButton.SetReady(false);
        gridModel.UpdateMoveRadius(hexMoveDataList, new List<AxCoord>());          
    }

    public void ShowAttackHex(AxCoord axCoord)
    {        
        gridModel.ShowAttackHex(axCoord);        
    } 
}
