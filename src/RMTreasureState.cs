using System;
using UnityEngine;

public class RMTreasureState : RMState {
    public TreasureData treasureData;

    /// <summary>
    /// Used only for the pop-up's display; the money itself is paid with the multiplier that
    /// HandleReceiveCash looks up.
    /// </summary>
    int cashMultiplier;
    RBTreasurePopUpUIView treasurePopUpView;

    public RMTreasureState() {
    }

    public override void Enter() {
        base.Enter();

        var robot = context.scene.model.CurrentTurnRobot.model.user.Robot;

        if (!robot.isAI) {
            // Counts current health plus the health points the robot's money could buy, rounded
            // down. Under 10, the treasure becomes cash worth the shortfall times the point cost,
            // clamped to 50..600 and never below its original value. For example, health 4 and
            // money 80 at a cost of 40 give a total of 6, so the treasure becomes 4 × 40 = 160.
            var completeHealthUpgrade = robot.Health;
            var freeHealths = Mathf.FloorToInt(robot.Money / RBGameProperties.HealthPointCost);
            var totalHealth = completeHealthUpgrade + freeHealths;

            if (totalHealth < 10) {
                treasureData.type = TreasureData.Type.Cash;
                var cashAmountNeeded = (10 - totalHealth) * RBGameProperties.HealthPointCost;
                cashAmountNeeded = Mathf.Clamp(cashAmountNeeded, 50 ,600);
                var finalCashAmount = Math.Max(cashAmountNeeded, treasureData.cashValue);
                Debug.Log("Changing treasure from " + treasureData.cashValue + " cash to " + finalCashAmount);
                treasureData.cashValue = finalCashAmount;
            }
        }
        
        cashMultiplier = 1;

        // The multiplier is the total value of the equipped CashMultiplier augments, which are
        // also activated here.
        if (treasureData.type == TreasureData.Type.Cash) {
            var hasToUseCashMultiplier = robot.augmentManager.HasEquippedAugmentByCategory(AugmentCategory.CashMultiplier);
            if (hasToUseCashMultiplier) {
                cashMultiplier = robot.augmentManager.AugmentTotalValueByCategory(AugmentCategory.CashMultiplier);
                robot.augmentManager.ActivateAugmentsByCategory(AugmentCategory.CashMultiplier);
            }
        }
        // AI robots skip the pop-up and the new-treasure animation.
        if (context.scene.model.CurrentTurnRobot.model.user.IsAI) {
            HandleReceiveCash();
            CheckIsTreasureRecursive(false);
        }
        else {
            // Picking up a treasure on a hex marked inDanger unlocks an achievement for humans.
            if (treasureData.hexData.inDanger) {
                PersistentMonoSingleton<PlatformManager>.Instance.UnlockAchievement(Achievements.WorthIt);
            }
            
            ShowTreasurePopUp(cashMultiplier);
        }
    }

    public void ShowTreasurePopUp(int cashMultiplier) {
        treasurePopUpView =
            UIMenu.IntantiateUIMenu<RBTreasurePopUpUIView>(MonoSingleton<RMAssetDatabase>.Instance.mapPanelDatabase
                .treasurePopUpUIViewPrefab);

        treasurePopUpView.Init();
        treasurePopUpView.Show(treasureData, cashMultiplier, OnHideTreasurePopUp);

        MonoSingleton<AudioManager>.Instance.PlaySFX(
            MonoSingleton<MapAudioDatabase>.Instance.OpenTreasure,
            MonoSingleton<MapAudioDatabase>.Instance.OpenTreasureLevel);
    }

    void OnHideTreasurePopUp() {
        GameObject.Destroy(treasurePopUpView.gameObject);
        HandleReceiveTreasure();
        CheckIsTreasureRecursive(true);
    }

    /// <summary>
    /// Cash goes to the robot's money. Any other type adds the boost to the tournament's special
    /// boost list and sets it as the robot's next boost card. Each pickup adds 1 to every
    /// picked-treasure achievement and to the Treasures stat.
    /// </summary>
    void HandleReceiveTreasure() {
        if (treasureData.type == TreasureData.Type.Cash) {
            HandleReceiveCash();
            AnalyticsEventManager.SendEvent(EventId.GainGold, EventParameterId.Value,
                (object) treasureData.cashValue, EventParameterId.Source,
                (object) EventParameterValue.SourceFindGold);
        }
        else {
            PersistentMonoSingleton<Main>.Instance.currentTournament.specialBoostIdList.Add(treasureData.boostId);
            context.scene.model.CurrentTurnRobot.model.user.Robot.SetNextBoostCardType(treasureData.boostId);
            AnalyticsEventManager.SendEvent(EventId.FindSB, EventParameterId.SpecialBoostID,
                (object) treasureData.boostId);
        }

        UpdatePickedTreasureAchievementList(1);
    }

    /// <summary>
    /// Pays cashValue times the summed CashMultiplier value, or times 1 with none equipped; for
    /// example, 200 with a total of 2 pays 400.
    /// </summary>
    void HandleReceiveCash() {
        var multiplier = 1;
        var originalCash = treasureData.cashValue;
        var robot = context.scene.model.CurrentTurnRobot.model.user.Robot;
        var hasToUseCashMultiplier = robot.augmentManager.HasEquippedAugmentByCategory(
            AugmentCategory.CashMultiplier);
        
        if (hasToUseCashMultiplier) {
            multiplier = robot.augmentManager.AugmentTotalValueByCategory(AugmentCategory.CashMultiplier);
            robot.augmentManager.ActivateAugmentsByCategory(AugmentCategory.CashMultiplier);
        }

        robot.Money += originalCash * multiplier;
    }

    /// <summary>
    /// A recursive treasure places a new cash treasure on a random hex. When asked to animate, it
    /// hands that hex's coordinate to RMUnlockNarrativeOrTreasureState with comesFromNarrative
    /// false. Otherwise the move state resumes and the controller is told it is ready.
    /// </summary>
    void CheckIsTreasureRecursive(bool showNewTreasureAnimation) {
        if (treasureData.isRecursive) {
            var hexCoord = context.grid.model.AddTreasureDataOnRandomHex(TreasureData.Type.Cash, true);
            if (showNewTreasureAnimation) {
                var treasureState = (RMUnlockNarrativeOrTreasureState)context.stateMachine.GetState("RMUnlockNarrativeOrTreasureState");
                treasureState.comesFromNarrative = false;
                treasureState.unlockHexCoord = hexCoord;
                context.stateMachine.ChangeState("RMUnlockNarrativeOrTreasureState");
            }
            else {
                context.stateMachine.ChangeState("RMRobotMoveState");
                Debug.Log("DispatchOnReady called from CheckIsTreasureRecursive recursive");
                context.scene.model.CurrentTurnRobot.controller.DispatchOnReady();
            }
        }
        else {
            context.stateMachine.ChangeState("RMRobotMoveState");
            Debug.Log("DispatchOnReady called from CheckIsTreasureRecursive non recursive");
            context.scene.model.CurrentTurnRobot.controller.DispatchOnReady();
        }
    }

    void UpdatePickedTreasureAchievementList(int numTreasures) {
        foreach (var achievement in Achievements.PickedTreasureAchievementList) {
            PersistentMonoSingleton<PlatformManager>.Instance.UpdateAchievementProgress(achievement, numTreasures);
        }
        PersistentMonoSingleton<PlatformManager>.Instance.UpdateStatValue("Treasures", numTreasures, true);
    }
}
