/*
 * Plays the short lead-in before a fight between two robots, then decides how the fight is
 * resolved. A coroutine started from Enter collects the fighters from the battle config and points
 * the camera when a human is involved. It then faces each robot relative to the midpoint between
 * them, shows floating terrain and defence numbers, shakes the camera, waits and calls
 * CheckBattleType. That method either resolves the fight here and moves to RMRobotDeathState, or
 * loads the separate battle scene. The code reads list slots 0 and 1, so it needs at least two
 * users.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RMPreBattleState: RMState {

    /// <summary>
    /// Rebuilt on every coroutine run in battle-config order; slots 0 and 1 are the two fighters
    /// that every later method reads.
    /// </summary>
    List<RMRobot> robotList;

    public RMPreBattleState() {
    }

    public override void Enter() {
        Debug.Log("RMPreBattleState - Enter");
        base.Enter();

        // Runs the lead-in as a coroutine on the shared MonoBehaviourProxy, so Enter returns at
        // once.
        MonoSingleton<MonoBehaviourProxy>.Instance.StartCoroutine(PreBattleAnimation());
    }

    IEnumerator PreBattleAnimation() {
        robotList = new List<RMRobot>();

        for (var i = 0; i < context.scene.game.battleConfig.userList.Count; i++) {
            var robotId = context.scene.game.battleConfig.userList[i].Robot.arenaRobotId;
            // Robots are looked up by arenaRobotId in the scene's robot dictionary.
            robotList.Add(context.robotDictionary[robotId]);
        }
        
        var robot0 = robotList[0];
        var robot1 = robotList[1];

        // The camera move, the stealth reveal and the half-second pause happen only when at least
        // one side is human; two AI robots go straight to the facing step.
        if (!robot0.controller.IsAI  || !robot1.controller.IsAI) {
            var robotPosition = context.scene.model.grid.model.HexToWorld(robot0.model.hexCoord);
            context.scene.view.gameCamera.MoveTo(robotPosition, 0.5f);
            robot0.controller.SetStealth(false, true);
            robot1.controller.SetStealth(false, true);

            yield return new WaitForSeconds(0.5f);
        }
        
        var pos0 = context.grid.model.HexToWorld(robot0.model.hexCoord);
        var pos1 = context.grid.model.HexToWorld(robot1.model.hexCoord);
        // World-space midpoint of the two robots; for example, x values of 2 and 6 give a center x
        // of 4.
        var center = pos0 + (pos1 - pos0) * 0.5f;

        for (var i = 0; i < robotList.Count; i++) {
            var pos = context.grid.model.HexToWorld(robotList[i].model.hexCoord);
            // A robot whose x lies right of the midpoint gets flip(true), so with x values of 2
            // and 6 only the robot at 6 gets true.
            var isAttackerLeft = pos.x > center.x;
            robotList[i].controller.flip(isAttackerLeft);
            robotList[i].controller.StartBattleAnimation();
        }
        
        var r0HasGain = ShowTerrainGainRiser(robot0.model);
        var r1HasGain = ShowTerrainGainRiser(robot1.model);
        
        // Adds a half-second pause before the defence number when a human robot showed a terrain
        // number; on the robot 0 side the wait also needs a positive defence bonus.
        if (r0HasGain && !robot0.model.user.IsAI && robot0.model.user.Robot.defenceBonus > 0 ||
            r1HasGain && !robot1.model.user.IsAI) {
            yield return new WaitForSeconds(.5f);
        }

        // Only robot 0's defence bonus is shown, and ShowDefenceBonusRiser itself also skips AI
        // users and zero bonuses.
        if (!robot0.model.user.IsAI) {
            ShowDefenceBonusRiser(robot0.model);
        }

        context.scene.view.gameCamera.Shake(0.25f, 0.55f);

        yield return new WaitForSeconds(1f);

        CheckBattleType();
    }

    bool ShowTerrainGainRiser(RMRobotModel robot) {
        if (robot.user.Robot.terrainGain > 0) {
            // The number spawns half a unit along z from the robot's view position.
            var pos = robot.viewTransform.position.AddZ(0.5f);
            var floatNumber = context.scene.view.sceneUIView.InstantiateFloatNumberFromWorldPosition(pos);
            floatNumber.SetTerrainValue(robot.user.Robot.terrainGain);
            return true;
        }

        return false;
    }
    
    bool ShowDefenceBonusRiser(RMRobotModel robot) {
        if (robot.user.Robot.defenceBonus > 0 && !robot.user.IsAI) {
            var pos = robot.viewTransform.position.AddZ(0.5f);
            var floatNumber = context.scene.view.sceneUIView.InstantiateFloatNumberFromWorldPosition(pos);
            floatNumber.SetDefenceValue(robot.user.Robot.defenceBonus);
            return true;
        }

        return false;
    }

    /// <summary>
    /// When both sides are AI, the fight is resolved instantly here. Otherwise the auto-battle
    /// setting chooses between instant resolution and loading the battle scene. In both instant
    /// cases the turn advances before RMRobotDeathState looks for the dead robot.
    /// </summary>
    public void CheckBattleType() {
        if (robotList[0].controller.IsAI && robotList[1].controller.IsAI) {
            // AI vs AI battles should be continuous
            SimulateAIVsAIBattle();
            context.scene.game.turnManager.UpdateTurn();
            context.stateMachine.ChangeState("RMRobotDeathState");
            return;
        }
        
        if (Main.Instance.useAutoBattle) {
            SimulateHumanVsAIAutoBattle();
            context.scene.game.turnManager.UpdateTurn();
            context.stateMachine.ChangeState("RMRobotDeathState");
        }
        else {
            context.scene.game.LoadScene(GameStateId.Battle);
        }
    }

    /// <summary>
    /// Alternates attacks, starting with robot 0, until one robot's health is zero or below. Each
    /// swing hits with a 75% chance; a miss deals 0 damage and still passes the turn. The attacker
    /// earns 10 per damage point. On the killing blow it earns 10 per point that was needed, plus
    /// 100 per point of overkill, plus 1500 if the defender is its arch enemy. For example, 3
    /// health left and 7 damage gives health -4 and 30 + 400 money.
    /// </summary>
    void SimulateAIVsAIBattle() {
        var idx = 0;
        while (robotList[0].model.user.Robot.Health > 0 && robotList[1].model.user.Robot.Health > 0) {
            var nextIdx = idx + 1;
            if (nextIdx > 1) {
                nextIdx = 0;
            }
            var attacker = robotList[idx];
            var defender = robotList[nextIdx];

            var damage = 0;
            if (RandomX.Chance(0.75f)) {
                damage = RandomX.RangeInt(1, 11);
            }

            defender.model.user.Robot.Health -= damage;

            if (defender.model.user.Robot.Health <= 0) {
                var remainingHealth = Mathf.Abs(defender.model.user.Robot.Health);
                var compensation = ((damage - remainingHealth) * 10);
                var healthExtraMoney = (Mathf.Abs(defender.model.user.Robot.Health) * 100);
                var archEnemyBonus = attacker.model.user.Robot.archEnemyId == defender.model.user.Robot.arenaRobotId ? (1500) : 0;
                
                attacker.controller.idle();
                attacker.model.user.Robot.Money += compensation + healthExtraMoney + archEnemyBonus;
            } else {
                var compensation = (damage * 10);
                attacker.model.user.Robot.Money += compensation;
                    
                // The attacker only swaps when nobody died; after a kill, the loop condition ends
                // the fight.
                idx++;
                if (idx > 1) {
                    idx = 0;
                }
            }
        }
    }

    /// <summary>
    /// Resolves the fight in one step. The index check picks robot 1 as "AI" when robot 0 is human,
    /// so the labels match the controllers.
    /// </summary>
    void SimulateHumanVsAIAutoBattle() {
        RMRobot robotAI;
        RMRobot robotHuman;
        if (!robotList[0].controller.IsAI) {
            robotAI = robotList[1];
            robotHuman = robotList[0];
        }
        else {
            robotAI = robotList[0];
            robotHuman = robotList[1];
        }

        robotAI.controller.hideMoveHexList();
        robotAI.controller.idle();
        robotHuman.controller.idle();

        // Damage is 3 plus the human's equipped augments minus the AI's, floored at 0; for
        // example, 2 and 4 augments give 1. If the AI still has health afterwards, the human's
        // health is set to 0. The human therefore wins only when this single hit finishes the AI.
        var damage = 3 + robotHuman.model.user.Robot.augmentManager.NumEquippedAugments -
                     robotAI.model.user.Robot.augmentManager.NumEquippedAugments;
        if (damage < 0) {
            damage = 0;
        }

        robotAI.model.user.Robot.Health -= damage;

        if (robotAI.model.user.Robot.Health > 0) {
            robotHuman.model.user.Robot.Health = 0;
        }
    }
}
