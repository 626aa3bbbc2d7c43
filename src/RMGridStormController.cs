/*
 * Runs an electric storm as a two-phase cycle, driven by the grid model's OnEndTurn whenever it
 * reports the last turn. While the storm is unarmed, a roll against turnProb may arm it: every
 * in-bounds hex in coordList is marked as under storm, and OnReady is raised. On a later last-turn
 * call while armed, the storm clears those marks and damages any robots on them. It then disarms,
 * raises OnRelease and moves to a random hex coordinate. A strike therefore comes on a later
 * last-turn call than the one that marked its hexes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RMGridStormController
{
    private RMGridStormModel stormModel;

    public RMGridStormController(RMGridStormModel stormModel)
    {
        this.stormModel = stormModel;
        stormModel.gridModel.OnEndTurn += new Action<RMRobot, List<RMRobot>, bool>(this.OnEndTurn);
    }

    public event Action OnReady;

    public event Action OnRelease;

    private void OnEndTurn(RMRobot currentRobot, List<RMRobot> aliveNonAIRobots, bool isLastTurn)
    {
        if (isLastTurn)
        {
            this.CheckHasToBeReleased();
        }
    }

    private void CheckHasToBeReleased()
    {
        if (this.stormModel.isReady)
        {
            // The strike runs before the storm is disarmed and before currentHexCoord is replaced.
            this.InflictDamage();
            MonoSingleton<AudioManager>.Instance.PlaySFX(MonoSingleton<MapAudioDatabase>.Instance.ElectricStormStrikes);
            this.stormModel.SetReady(false);
            if (this.OnRelease != null)
            {
                this.OnRelease();
            }
            this.stormModel.currentHexCoord = this.stormModel.RetrieveRandomHexCoord();
        }
        else
        {
            // The storm is not armed yet, so this call only rolls to arm it and no damage happens
            // on the turn it arms.
            this.CheckIsReady();
        }
    }

    public void CheckIsReady()
    {
        float chance = UnityEngine.Random.Range(0f, 1f);
        // For example, turnProb 0.25 arms the storm on about a quarter of calls.
        if (chance < this.stormModel.turnProb)
        {
            MonoSingleton<AudioManager>.Instance.PlaySFX(MonoSingleton<MapAudioDatabase>.Instance.ElectricStormStarts);
            this.SetReady();
        }
    }

    private void SetReady()
    {
        this.stormModel.SetReady(true);
        foreach (AxCoord axCoord in this.stormModel.coordList)
        {
            // Coordinates off the grid are skipped, so a storm near an edge marks only its
            // in-bounds hexes.
            if (this.stormModel.gridModel.isCoordOnBounds(axCoord))
            {
                HexData hexData = this.stormModel.gridModel.RetrieveHexData(axCoord);
                hexData.SetUnderStorm(true);
            }
        }
        if (this.OnReady != null)
        {
            this.OnReady();
        }
    }

    private void InflictDamage()
    {
        foreach (AxCoord axCoord in this.stormModel.coordList)
        {
            if (this.stormModel.gridModel.isCoordOnBounds(axCoord))
            {
                HexData hexData = this.stormModel.gridModel.RetrieveHexData(axCoord);
                // The storm flag is cleared on every in-bounds hex, whether or not a robot stands
                // there.
                hexData.SetUnderStorm(false);
                if (hexData.HasRobot)
                {
                    RRobot robot = hexData.robotController.model.user.Robot;
                    AugmentModel augmentModel = robot.augmentManager.RetrieveEquippedAugment(AugmentId.LightningConductor);
                    // A charged LightningConductor absorbs the strike: it is used up and activated
                    // instead of the robot taking damage, and a non-AI owner unlocks the
                    // Electrifying achievement.
                    if (augmentModel != null && augmentModel.IsCharged)
                    {
                        augmentModel.UseUp();
                        augmentModel.Activate();
                        if (!robot.isAI)
                        {
                            PersistentMonoSingleton<PlatformManager>.Instance.UnlockAchievement(Achievements.Electrifying, null);
                        }
                    }
                    else
                    {
                        hexData.robotController.InflictDamage(this.stormModel.damage, true);
                    }
                }
            }
        }
    }
}
