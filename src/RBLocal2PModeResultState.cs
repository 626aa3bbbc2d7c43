/*
 * Prepares the next battle of a local two-player versus match. It resets both robots and restores
 * each player's cash from the match. When the mode uses augments, it clears both robots' owned
 * augments and has the versus config build a new augment list. Finally it reloads the battle
 * scene.
 */
using UnityEngine;

public class RBLocal2PModeResultState : RBState
{
    private RBRobot p1Robot;
    private RBRobot p2Robot;

    private bool hasP1ChosenAugments;
    private bool hasP2ChosenAugments;

    public override void Enter()
    {
        base.Enter();
        CheckWinner();
    }


    private void CheckWinner()
    {
        MPModeOption modeOption = context.scene.game.versusMatch.versusConfig.modeOption;
        // The augment count grows with each battle: with 2 augments per battle, battle index 0
        // gives (0 + 1) * 2 = 2, and index 2 gives 6.
        int totalAugments = (context.scene.game.versusMatch.battleIndex + 1) * modeOption.numAugmentsPerBattle;

        p1Robot = (RBRobot)context.scene.model.playerManager.players[0];
        p2Robot = (RBRobot)context.scene.model.playerManager.players[1];

        // The reset happens before cash is assigned, so the stored match cash is the value carried
        // into the next battle.
        p1Robot.robot.ResetState();
        p2Robot.robot.ResetState();

        p1Robot.robot.Money = context.scene.game.versusMatch.p1Cash;
        p2Robot.robot.Money = context.scene.game.versusMatch.p2Cash;

        if (modeOption.useAugments == true)
        {
            p1Robot.robot.augmentManager.RemoveAllOwnedAugments();
            p2Robot.robot.augmentManager.RemoveAllOwnedAugments();

            context.scene.game.versusMatch.versusConfig.CreateAugmentList(p1Robot.robot, p2Robot.robot, totalAugments);
        }

        context.scene.game.LoadScene(GameStateId.Battle);
    }
}
