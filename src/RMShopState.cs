using System;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Opens the shop for one robot while the map HUD and scoreboard are hidden. The shopData and robot
/// fields must be set before the state is entered, since Enter passes both to the shop view. Exit
/// restores the HUD, refreshes the augment list and clears both fields, so they must be set again
/// before each visit.
/// </summary>
public class RMShopState : RMState {

	
        
    public ShopData shopData;
    public RMRobotController robot;

    public RMShopState() {
    }

    public override void Enter() {
        base.Enter();
        context.scene.view.sceneUIView.gameObject.SetActive(false);
        context.scene.view.scoreboardUIView.gameObject.SetActive(false);

        ShowShopMenu();
    }

    public override void Exit() {
        base.Exit();
        context.scene.view.sceneUIView.gameObject.SetActive(true);
        context.scene.view.scoreboardUIView.gameObject.SetActive(true);
        context.scene.view.sceneUIView.UpdateAugmentList();
        shopData = null;
        robot = null;
    }

    public void ShowShopMenu() {
        context.scene.view.shopUIView.Show(robot.model.user.Robot, shopData, OnHideShopMenu);
        MonoSingleton<AudioManager>.Instance.PlaySFX(
            MonoSingleton<MapAudioDatabase>.Instance.OpenShop,
            MonoSingleton<MapAudioDatabase>.Instance.OpenShopLevel);
    }

    /// <summary>
    /// At tournament end the shop leads to RMArenaWinState. Otherwise the robot's augments and
    /// reachable hexes are recomputed before planning the next move.
    /// </summary>
    void OnHideShopMenu() {
        if (shopData.isTournamentEnd) {
            context.scene.model.stateMachine.ChangeState("RMArenaWinState");
        }
        else {
            robot.UpdateAugments();
            robot.RecalculateMoveHexList();
            context.stateMachine.ChangeState("RMPlanMoveState");
        }
    }

}
