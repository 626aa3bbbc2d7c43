/*
 * Moves a tutorial robot one scripted waypoint per turn, ending the turn after the step or at once
 * when the waypoint hex is occupied.
 */
using UnityEngine;

using System.Collections.Generic;

public class RMRobotTutorialUserController : RMRobotUserController
{
    private int currentWaypointIndex;
    /// <summary>
    /// Replaced by SetWaypointList, which stores the caller's list itself rather than a copy.
    /// </summary>
    private List<AxCoord> waypointList = new List<AxCoord>();

    public RMRobotTutorialUserController(RMScene scene, RMGrid grid, RMRobotController robotController) : base(scene, grid, robotController)
	{
        currentPath = new List<HexData>();
	}

    public void SetWaypointList(List<AxCoord> waypointList)
    {
        this.waypointList = waypointList;
    }

    /// <summary>
    /// Needs at least one waypoint, and two when the robot already stands on the first, because
    /// waypointList[1] is read in that case.
    /// </summary>
    public override void StartTurn()
    {
        HexData moveToHex;

        // Bug detectado en tutorial T5
        // En ocasiones sucede que el StartTurn es llamado dos veces
        // y por eso no valida correctamente tomando los siguientes waypoints
        if (waypointList[0] == robotController.model.hexCoord)
        {
            moveToHex = grid.model.RetrieveHexData(waypointList[1]);
        }
        else
        {
            moveToHex = grid.model.RetrieveHexData(waypointList[0]);
        }
       
        // Only an empty hex is entered; otherwise the move and the turn end with no step.
        if (moveToHex.IsEmpty)
        {
            robotController.MoveTo(moveToHex);
            robotController.onReady += onMoveEnd;
        }
        else
        {
            DispatchOnMoveEnd();
            dispatchOnTurnEnd();
        }
    }

    /// <summary>
    /// Each tutorial turn is a single step, so move end and turn end follow the first onReady.
    /// </summary>
    void onMoveEnd()
    {
        robotController.onReady -= onMoveEnd;
        DispatchOnMoveEnd();
        dispatchOnTurnEnd();
    }

    public override void Update(float deltaTime)
    {
    }

    public override void CheckForAugments()
    {
    }

    public override void EndTurn()
    {
    }

    public override void FleeTo(AxCoord moveToHex)
    {
    }

    public override void BalloonTo(AxCoord coord)
    {
    }
}
