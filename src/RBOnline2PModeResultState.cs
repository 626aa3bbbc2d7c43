/*
 * Sets up the next battle of an online two-player match and waits for the opponent. It resets both
 * robots and gives each its cash from the match. When augments are in use, the local robot gets a
 * freshly rolled set, which is passed to the local controller as it reports the battle ended. A
 * coroutine then polls until both controllers have ended, equips the opponent's robot from its
 * controller's list and loads the battle scene, unless the server connection drops.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RBOnline2PModeResultState : RBState
{
    private RBRobot p1Robot;
    private RBRobot p2Robot;

    private RBOnlineUserController p1UserController;
    private RBOnlineUserController p2UserController;

    private RBMessageFadeUIView messageFadeUIView;

    public override void Enter()
    {
        base.Enter();
        LoadNextBattle();
    }

    private void LoadNextBattle()
    {
        MPModeOption modeOption = context.scene.game.versusMatch.versusConfig.modeOption;
        // Same growth as local play: (battleIndex + 1) * numAugmentsPerBattle, so a second battle
        // with 3 per battle gives 6 augments.
        int totalAugments = (context.scene.game.versusMatch.battleIndex + 1) * modeOption.numAugmentsPerBattle;

        p1Robot = (RBRobot)context.scene.model.playerManager.players[0];
        p2Robot = (RBRobot)context.scene.model.playerManager.players[1];

        // The casts expect both players to have online user controllers.
        p1UserController = (RBOnlineUserController)p1Robot.Controller;
        p2UserController = (RBOnlineUserController)p2Robot.Controller;

        p1Robot.robot.ResetState();
        p2Robot.robot.ResetState();

        p1Robot.robot.Money = context.scene.game.versusMatch.p1Cash;
        p2Robot.robot.Money = context.scene.game.versusMatch.p2Cash;

        bool useOnlyTier1 = false;
        List<AugmentData> augmentDataList = new List<AugmentData>();
        if (modeOption.useAugments == true)
        {
            p1Robot.robot.augmentManager.RemoveAllOwnedAugments();
            List<string> currentOwnedAugmentIDs = new List<string>();
            var numAugRolls = 20; // How many augment tokens to roll (spin)
            augmentDataList = AugmentDatabase.RetrieveRandomAugmentListForMPBattle(totalAugments, numAugRolls, useOnlyTier1, modeOption.winRule, ref currentOwnedAugmentIDs);
            // Equips the first totalAugments entries of the rolled list, so the list must hold at
            // least that many.
            for (int i = 0; i < totalAugments; i++)
            {
                p1Robot.robot.augmentManager.OwnAndEquipAugment(augmentDataList[i].id);
            }
        }
        // Called even without augments, in which case the list is empty. Only the local first
        // controller is flagged here; the opponent's flag is polled below.
        p1UserController.SetHasEndedBattle(augmentDataList);
        MonoSingleton<MonoBehaviourProxy>.Instance.StartCoroutine(CheckHasOpponentEnded());
    }

    private IEnumerator CheckHasOpponentEnded()
    {
        // The waiting message shows only if either side hasn't ended when polling begins.
        if (!p1UserController.HasEndedBattle || !p2UserController.HasEndedBattle)
        {
            string message = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_waiting_for_opponent");
            messageFadeUIView = UIMenu.IntantiateUIMenu<RBMessageFadeUIView>(MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase.messageFadeUIPrefab);
            messageFadeUIView.Show(message);
        }

        bool hasOpponentDisconnected = false;
        // Checks every 0.25 seconds. On a server disconnect the loop breaks, the message is
        // removed and the battle isn't loaded.
        while (!p1UserController.HasEndedBattle || !p2UserController.HasEndedBattle)
        {
            if (context.scene.game.BattleState.CheckDisconnectedFromServer())
            {
                hasOpponentDisconnected = true;
                break;
            }
            yield return new WaitForSeconds(0.25f);
        }

        if (messageFadeUIView != null)
        {
            Object.Destroy(messageFadeUIView.gameObject);
        }

        if (!hasOpponentDisconnected)
        {
            // The opponent's owned augments are replaced by its controller's list, each entry
            // wrapped in a new AugmentModel.
            p2Robot.robot.augmentManager.RemoveAllOwnedAugments();
            for (int i = 0; i < p2UserController.NextBattleAugmentList.Count; i++)
            {
                AugmentData data = p2UserController.NextBattleAugmentList[i];
                p2Robot.robot.augmentManager.OwnAndEquipAugment(new AugmentModel(data));
            }

            context.scene.game.LoadScene(GameStateId.Battle);
        }
    }
}
