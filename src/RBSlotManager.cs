/*
 * Sets which slots and boost cards each robot shows when the turn passes, with a separate rule for
 * single player, local multiplayer and online multiplayer. UpdateVisibility picks the rule by
 * mode, and IsLockVisible applies the same mode split to a single robot.
 */
using CardGame;
using UnityEngine;

public static class RBSlotManager {

  public static void Update1PModeVisibility(RBRobot currentTurnRobot, RBRobot nextTurnRobot) {
    //might have changes when a player gets hacked

    bool isNextTurnBoostCardHidden = !nextTurnRobot.Controller.isBoostHidden;
    bool isCurrentBoostHidden = !currentTurnRobot.Controller.isBoostHidden;

    nextTurnRobot.SetSlotVisibility(true, isNextTurnBoostCardHidden);
    currentTurnRobot.SetSlotVisibility(false, isCurrentBoostHidden);
  }

  public static void UpdateLocalMPModeVisibility(RBRobot currentTurnRobot, RBRobot nextTurnRobot) {
    //will be the same for all cases
    bool isCurrentBoostHidden = !currentTurnRobot.Controller.isBoostHidden;
    // In local play the current robot's call always gets true, and the next robot's call takes the
    // current robot's negated flag.
    bool isNextTurnBoostCardHidden = true;

    nextTurnRobot.SetSlotVisibility(true, isCurrentBoostHidden);
    currentTurnRobot.SetSlotVisibility(false, isNextTurnBoostCardHidden);
  }

  public static void UpdateOnlineMPModeVisibility(RBRobot currentTurnRobot, RBRobot nextTurnRobot) {
    //might have changes when a player gets hacked
    bool isNextTurnBoostCardHidden, isCurrentBoostHidden;

    // In online mode every controller must be an RBOnlineUserController, or this cast throws.
    RBOnlineUserController currentRobotController = (RBOnlineUserController)currentTurnRobot.Controller;
    // When the current robot belongs to this client, it gets true and the next robot uses its own
    // negated flag; otherwise the roles are reversed.
    if (currentRobotController.networkController.IsMine) {
      isNextTurnBoostCardHidden = !nextTurnRobot.Controller.isBoostHidden;
      isCurrentBoostHidden = true;
    } else {
      isNextTurnBoostCardHidden = true;
      isCurrentBoostHidden = !currentTurnRobot.Controller.isBoostHidden;
    }

    nextTurnRobot.SetSlotVisibility(true, isNextTurnBoostCardHidden);
    currentTurnRobot.SetSlotVisibility(false, isCurrentBoostHidden);
  }

  public static void UpdateVisibility(RBRobot currentTurnRobot, RBRobot nextTurnRobot) {
    if (PersistentMonoSingleton<Main>.Instance.isMultiplayer) {
      if (PersistentMonoSingleton<Main>.Instance.isOnline) {
        UpdateOnlineMPModeVisibility(currentTurnRobot, nextTurnRobot);
      } else {
        UpdateLocalMPModeVisibility(currentTurnRobot, nextTurnRobot);
      }
    } else {
      Update1PModeVisibility(currentTurnRobot, nextTurnRobot);
    }
  }

  public static bool IsLockVisible(RBRobot robot) {
    if (PersistentMonoSingleton<Main>.Instance.isMultiplayer) {
      if (PersistentMonoSingleton<Main>.Instance.isOnline) {  // Online MP
        // The owning client always sees its robot's lock, and in local MP the current-turn robot's
        // lock is always visible. Every other case returns the negation of isBoostHidden.
        RBOnlineUserController robotController = (RBOnlineUserController)robot.Controller;
        if (robotController.networkController.IsMine) {
          return true;
        } else {
          return !robotController.isBoostHidden;
        }
      } else {  // Local MP
        if (robot.IsCurrentTurn) {
          return true;
        } else {
          return !robot.Controller.isBoostHidden;
        }
      }
    } else {  // 1P / Local QB
      return !robot.Controller.isBoostHidden;
    }
  }
}
