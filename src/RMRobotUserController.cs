/*
 * Shared base for the AI, human and tutorial robot controllers. It holds the scene, grid, robot
 * controller and the current path with its step index, and raises move start, move end, turn end
 * and battle events that subclasses trigger through the dispatch helpers.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class RMRobotUserController
{
    protected RMScene scene;
    protected RMGrid grid;
    protected RMRobotController robotController;

    /// <summary>
    /// Index into currentPath of the step being walked; Stop and IsInMove treat the last index as
    /// the end of the move.
    /// </summary>
    protected int currentPathHexIndex;
    protected List<HexData> currentPath;

    public event System.Action<int> OnMoveStart;
    public event System.Action OnMoveEnd;
    public event System.Action onTurnEnd;
    public event System.Action<RUser> onStartBattle;
    public bool onFlee { get; protected set; }
    
    /// <summary>
    /// Defaults to true, so input handlers in subclasses act until SetActive(false) is called.
    /// </summary>
    protected bool isActive = true;

    public RMRobotUserController (RMScene scene, RMGrid grid, RMRobotController robotController)
	{
        this.scene = scene;
        this.grid = grid;
        this.robotController = robotController;
	}

    public abstract void StartTurn();
    public abstract void EndTurn();
    public abstract void CheckForAugments();
    public abstract void BalloonTo(AxCoord coord);
    public abstract void FleeTo(AxCoord moveToHex);

    /// <summary>
    /// With a path of 5 hexes, index 4 gives false; a null path also counts as not moving.
    /// </summary>
    public bool IsInMove()
    {
        return ( currentPath != null && ( currentPathHexIndex != currentPath.Count - 1 ) );
    }

    /// <summary>
    /// Leaves the path in place but moves the index to its last hex, so IsInMove reports false
    /// afterwards.
    /// </summary>
    public void Stop()
    {
        if (currentPath != null)
        {
            currentPathHexIndex = currentPath.Count - 1;
        }
    }

    protected void dispatchOnTurnEnd()
    {
        if (onTurnEnd != null)
        {
            onTurnEnd ();
        }
    }

    protected void dispatchOnMoveStart(int hexCount)
    {
        if (OnMoveStart != null)
        {
            OnMoveStart (hexCount);
        }
    }

    /// <summary>
    /// The robot controller's EndCurrentMove always runs before OnMoveEnd listeners are told.
    /// </summary>
    protected void DispatchOnMoveEnd()
    {
        robotController.EndCurrentMove();
        
        if (OnMoveEnd != null)
        {
            OnMoveEnd ();
        }
    }

    protected void dispatchOnStartBattle(RUser user)
    {
        if (onStartBattle != null)
        {
            onStartBattle (user);
        }
    }

    public abstract void Update (float deltaTime);

    public virtual void SetActive (bool isActive)
    {
        this.isActive = isActive;
    }
}
