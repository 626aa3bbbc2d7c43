/*
 * Moves an acid cloud across the grid. The constructor subscribes to the grid model's OnEndTurn,
 * and when that event reports the last turn, a random alive non-AI robot is chosen. The cloud then
 * steps either toward that robot or in a random direction. Each move plays a sound and raises
 * OnMove.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RMGridCloudController
{
    private RMGridCloudModel cloudModel;

    public RMGridCloudController(RMGridCloudModel cloudModel)
    {
        this.cloudModel = cloudModel;
        cloudModel.gridModel.OnEndTurn += new Action<RMRobot, List<RMRobot>, bool>(this.OnEndTurn);
    }

    public event Action OnMove;

    private void OnEndTurn(RMRobot currentRobot, List<RMRobot> aliveNonAIRobots, bool isLastTurn)
    {
        Debug.Log("OnEndTurn: isLastTurn " + isLastTurn);
        if (isLastTurn)
        {
            // The target is one random alive non-AI robot taken from the event's list.
            RMRobot target = aliveNonAIRobots.Random<RMRobot>();
            Debug.Log("Moving cloud maybe towards " + target.model.user.Robot.RobotName);
            this.Move(target);
        }
    }

    private void Move(RMRobot currentRobot)
    {
        float chance = UnityEngine.Random.Range(0f, 1f);
        // With chaseProb 0.3, a roll below 0.3 chases the target; any other roll keeps the random
        // direction.
        bool isChasing = chance < this.cloudModel.chaseProb;
        AxCoord step = HexMath.RandomAxDirection();
        if (isChasing)
        {
            Vector2 v = currentRobot.model.hexCoord.V2 - this.cloudModel.currentHexCoord.V2;
            // Each axis is reduced to -1, 0 or 1 by its sign, so a difference of (3,-2) becomes
            // the unit step (1,-1).
            v = new Vector2(Math.Sign(v.x), Math.Sign(v.y));
            step = new AxCoord(v);
        }
        // The unit step is scaled by moveDistance before being added to the cloud's current
        // coordinate.
        step *= this.cloudModel.moveDistance;
        this.cloudModel.UpdateHexCoord(this.cloudModel.currentHexCoord + step);
        MonoSingleton<AudioManager>.Instance.PlaySFX(MonoSingleton<MapAudioDatabase>.Instance.AcidCloudMoves);
        if (this.OnMove != null)
        {
            this.OnMove();
        }
    }
}
