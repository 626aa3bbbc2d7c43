/*
 * Drives one guard's attack run. Move picks a random eligible robot within radius, plans a path to
 * a hex beside it, and walks that path hex by hex through MoveController, whose onMoveEnd calls
 * back into HandleOnMoveEnd. At the end of the path the guard damages the target, then replays the
 * path in reverse back to the hex at guardModel.hexCoord, after which it unsubscribes and raises
 * OnMoveEnd. Init must run before Move, and UpdateController must be ticked while inMove so that
 * tweened steps advance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RMGuardController
{
    /// <summary>
    /// Seconds taken by each tweened hex step.
    /// </summary>
    private const float MoveTime = 0.6f;

    public int index;

    private MoveController moveController;

    private RMRobotController targetRobotController;

    /// <summary>
    /// False on the outbound leg; set to true once the target has been hit and the return begins.
    /// </summary>
    public bool hasComeBack;

    public bool inMove;

    /// <summary>
    /// path keeps the planned outbound route for reuse on the return, while currentPath is the
    /// working copy consumed from the front.
    /// </summary>
    private List<HexData> path;

    private List<HexData> currentPath;

    public RMGuardController(RMGuardModel guardModel, int index)
    {
        this.guardModel = guardModel;
        this.index = index;
        // The guard is registered on its hex as soon as it is constructed.
        guardModel.gridModel.PutGuardOnHex(this);
    }

    public event Action OnMoveEnd;

    public event Action<RMGuardController> OnDied;

    public RMGuardModel guardModel { get; private set; }

    public void Init()
    {
        // Must run before Move, which subscribes to this moveController and drives it.
        this.moveController = new MoveController(this.guardModel.gridModel, this.guardModel.transform);
    }

    public void Move()
    {
        List<RMRobotController> list = this.RetrieveRobotListInRadius();
        if (list.Count > 0)
        {
            // Shuffling the candidates and then taking the first one picks a random target.
            list.Shuffle<RMRobotController>();
            this.targetRobotController = list[0];
            Debug.Log(string.Concat(new object[]
            {
                "Guard ",
                this.index,
                " is targetting ",
                this.targetRobotController.model.user.Robot.RobotName
            }));
            double pathCost;
            this.hasComeBack = false;
            this.inMove = true;
            // The route leads to the hex beside the target that RetrieveNearestAdjacentHex
            // returns, using default hex costs.
            this.path = this.guardModel.gridModel.RetrieveNearestAdjacentHex(new Func<HexData, int>(this.guardModel.gridModel.RetrieveDefaultHexCost), this.guardModel.hexCoord, this.targetRobotController.model.hexCoord, out pathCost);
            // A copy is walked so that the original path survives for the return leg.
            this.currentPath = new List<HexData>(this.path);
            // The handler is subscribed here and removed only when the return completes, so Move
            // is not meant to be called again while inMove is true.
            this.moveController.onMoveEnd += new Action<AxCoord>(this.HandleOnMoveEnd);
            this.MoveToNextHex();
            MonoSingleton<AudioManager>.Instance.PlaySFX(MonoSingleton<MapAudioDatabase>.Instance.GuardActivated);
        }
        else
        {
            Debug.Log("Guard " + this.index + " no robots in range so not moving.");
            if (this.OnMoveEnd != null)
            {
                this.OnMoveEnd();
            }
        }
    }

    private void MoveToNextHex()
    {
        // currentPath must hold at least one hex here; the guard always steps to its front entry,
        // which HandleOnMoveEnd then removes.
        AxCoord axCoord = this.currentPath[0].hexCoord;
        HexData hexData = this.guardModel.gridModel.RetrieveHexData(axCoord);
        Vector3 position = this.guardModel.gridModel.HexToWorld(axCoord);
        bool isOnScreen = this.guardModel.gridModel.scene.view.gameCamera.IsWorldPositionOnScreen(position);
        bool isDark = hexData.hasFog || hexData.hasNight;
        // Steps that cannot be seen are snapped with putOnHex and finished synchronously by
        // calling HandleOnMoveEnd directly, which moves straight on to the next step. Visible
        // steps tween for MoveTime and finish through the onMoveEnd event instead.
        if (this.guardModel.isHidden || isDark || !isOnScreen)
        {
            Debug.Log("Guard " + this.index + " is currently hidden or off screen so jumping to hex.");
            this.moveController.putOnHex(this.currentPath[0].hexCoord);
            this.HandleOnMoveEnd(this.currentPath[0].hexCoord);
        }
        else
        {
            Debug.Log("Guard " + this.index + " is currently visible so moving with tween");
            this.moveController.MoveTo(this.currentPath[0].hexCoord, MoveTime, false);
        }
    }

    private List<RMRobotController> RetrieveRobotListInRadius()
    {
        List<RMRobotController> list = this.guardModel.gridModel.RetrieveRobotListInRadius(this.guardModel.hexCoord, this.guardModel.radius);
        // The loop walks backward so that removing entries does not skip any robot still to be
        // checked.
        for (int i = list.Count - 1; i >= 0; i--)
        {
            RMRobotController rmrobotController = list[i];
            // A stealthed robot is excluded, and a non-AI one unlocks the Sneaky achievement each
            // time it is passed over.
            if (rmrobotController.hasStealth)
            {
                list.Remove(rmrobotController);
                if (!rmrobotController.IsAI)
                {
                    PersistentMonoSingleton<PlatformManager>.Instance.UnlockAchievement(Achievements.Sneaky, null);
                }
            }
            // Robots that guards cannot attack are dropped too; if the robot was already removed
            // above, this Remove changes nothing.
            if (!rmrobotController.CanBeAttackedByGuards)
            {
                list.Remove(rmrobotController);
            }
        }
        return list;
    }

    public void Kill()
    {
        // The model is killed before OnDied fires, so the grid guard controller removes an already
        // dead guard from its lists.
        this.guardModel.Kill();
        if (this.OnDied != null)
        {
            this.OnDied(this);
        }
    }

    public void UpdateController(float deltaTime)
    {
        // Time is forwarded to the mover only during a run.
        if (this.inMove)
        {
            this.moveController.Update(deltaTime);
        }
    }

    private void HandleOnMoveEnd(AxCoord axCoord)
    {
        // Consumes the hex that was just reached.
        this.currentPath.RemoveAt(0);
        if (this.currentPath.Count > 0)
        {
            Debug.Log(string.Concat(new object[]
            {
                "Guard ",
                this.index,
                " is on path to with ",
                this.currentPath.Count,
                " hexes remaining"
            }));
            this.MoveToNextHex();
        }
        else if (!this.hasComeBack)
        {
            Debug.Log(string.Concat(new object[]
            {
                "Guard ",
                this.index,
                " is damaging ",
                this.targetRobotController.model.user.Robot.RobotName,
                " and returning"
            }));
            // hasComeBack is set before the return starts, so the next empty path ends the run
            // instead of attacking again.
            this.hasComeBack = true;
            MonoSingleton<AudioManager>.Instance.PlaySFX(MonoSingleton<MapAudioDatabase>.Instance.GuardDamage);
            // Damage is dealt once per run, on arrival beside the target.
            this.targetRobotController.InflictDamage(this.guardModel.damage, true);
            // The return replays the outbound hexes backward and then ends on the hex at
            // guardModel.hexCoord; an outbound path A,B,C gives C,B,A,start, so the first return
            // step is the hex the guard already occupies.
            this.currentPath = new List<HexData>(this.path);
            this.currentPath.Reverse();
            this.currentPath.Add(this.guardModel.gridModel.RetrieveHexData(this.guardModel.hexCoord));
            this.MoveToNextHex();
        }
        else
        {
            // The run is complete: updates stop, the handler unsubscribes from the mover and
            // completion is reported.
            this.inMove = false;
            Debug.Log("Guard " + this.index + " had completed return");
            this.moveController.onMoveEnd -= new Action<AxCoord>(this.HandleOnMoveEnd);
            if (this.OnMoveEnd != null)
            {
                this.OnMoveEnd();
            }
        }
    }
}
