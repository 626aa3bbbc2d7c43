/*
 * Finds robots whose health has dropped to zero or below and removes them from the map. Reason
 * scans the users once per Enter, kills each newly dead robot and shows the winner's received
 * damage and earned money. It then either hands off to RMCheckDeepCloneState for a revive or
 * starts EndState. EndState waits a second, applies the winner's vampire augments and returns to
 * RMIntroState while the arena goes on.
 */
using System.Collections;
using UnityEngine;

public class RMRobotDeathState : RMState {

    bool hasToEndState;
    /// <summary>
    /// Reset on each Enter so the scan in Reason runs exactly once per visit.
    /// </summary>
    bool hasCheckedDeadEnemies;

    public RMRobotDeathState() {
    }

    public override void Enter() {
        base.Enter();
        hasCheckedDeadEnemies = false;
    }

    public override void Reason() {
        if (!hasCheckedDeadEnemies) {
            hasToEndState = true;
            hasCheckedDeadEnemies = true;
            for (var i = 0; i < context.scene.game.userList.Count; i++) {
                var user = context.scene.game.userList[i];
                
                if (user.Robot.Health <= 0) {
                    var robot = context.robotDictionary[user.Robot.arenaRobotId];

                    // The isDead flag keeps a robot removed on an earlier visit from being killed
                    // again.
                    if (!robot.model.user.Robot.isDead) {
                        KillRobotOnMap(robot);
                        CheckForHealthAndMoney();
                    
                        // Stops scanning when the arena is over; EndState still starts but will
                        // not change state.
                        if (context.HasArenaEnded) {
                            break;
                        }
                        // A robot that will revive goes to RMCheckDeepCloneState and suppresses
                        // EndState. A dead robot that held the current turn passes the turn on
                        // instead.
                        if (robot.model.user.Robot.hasToRevive) {
                            hasToEndState = false;
                            context.stateMachine.ChangeState("RMCheckDeepCloneState");
                        }
                        else if (context.scene.model.CurrentTurnRobot == robot) {
                            context.scene.game.turnManager.UpdateTurn();
                        }
                    }
                }
            }

            if (hasToEndState) {
                MonoSingleton<MonoBehaviourProxy>.Instance.StartCoroutine(EndState());
            }
        }

        base.Reason();     
    }

    void KillRobotOnMap(RMRobot robot) {
        // The camera jumps to a human robot's death; AI deaths leave the camera where it is.
        if (!robot.controller.IsAI) {
            var robotPosition = context.scene.model.grid.model.HexToWorld(robot.model.hexCoord);
            context.scene.view.gameCamera.SetPosition(robotPosition);
        }
        robot.controller.Kill();
    }

    /// <summary>
    /// Shows the winner's lastBattleReceivedDamage as a negative number at the health label and its
    /// lastBattleEarnedMoney at the money label, each only when positive.
    /// </summary>
    void CheckForHealthAndMoney() {
        var robot = RetrieveBattleWinner();
        var receivedHealth = robot.lastBattleReceivedDamage;
        var earnedMoney = robot.lastBattleEarnedMoney;

        if (receivedHealth > 0) {
            context.scene.view.sceneUIView.InstantiateFloatNumber(context.scene.view.sceneUIView.health.transform.position, -receivedHealth);
        }
        if (earnedMoney > 0) {
            context.scene.view.sceneUIView.InstantiateFloatNumber(context.scene.view.sceneUIView.moneyLabel.transform.position, earnedMoney);
        }
    }

    void CheckForVampireAugment() {
        var robot = RetrieveBattleWinner();
        // Heals the winner by the total value of its vampire augments, then uses them up and
        // activates them; the floating number appears only for a human winner.
        if (robot.augmentManager.HasEquippedAugmentByCategory(AugmentCategory.Vampire)) {
            var hasHealedRobot = robot.augmentManager.HasEquippedAugmentByCategory(AugmentCategory.Vampire);
            if (hasHealedRobot) {
                var vampireReward = robot.augmentManager.AugmentTotalValueByCategory(AugmentCategory.Vampire);
                robot.Health += vampireReward;
                robot.augmentManager.UseUpAugmentsByCategory(AugmentCategory.Vampire);
                robot.augmentManager.ActivateAugmentsByCategory(AugmentCategory.Vampire);

                var robotController = context.robotDictionary[robot.arenaRobotId];
                if (!robotController.model.user.IsAI) {
                    context.scene.view.sceneUIView.InstantiateFloatNumber(context.scene.view.sceneUIView.health.transform.position, vampireReward);
                }
            }
        }
    }

    IEnumerator EndState() {
        yield return new WaitForSeconds(1f);

        CheckForVampireAugment();

        if (!context.HasArenaEnded) {
            context.stateMachine.ChangeState("RMIntroState");
        }
    }

    /// <summary>
    /// The winner is user 1 when user 0 has no health left, and user 0 otherwise, including when
    /// both are still alive.
    /// </summary>
    RRobot RetrieveBattleWinner() {
        if (context.scene.game.battleConfig.userList[0].Robot.Health <= 0) {
            return context.scene.game.battleConfig.userList[1].Robot;
        }
        return context.scene.game.battleConfig.userList[0].Robot;
    }
}
