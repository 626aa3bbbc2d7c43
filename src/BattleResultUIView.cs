/*
 * Shows the win result screen. It routes UI input to player one, takes the winner and a loser from
 * the player manager, and fills the localized title and, in multiplayer, a subtitle with user
 * names. It then builds the win and lose robot previews and fills either the quick battle panel or
 * the tournament money panel, never both. Intro slides the menu in; continue unsubscribes, slides
 * out, then raises OnEnd.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using CustomUI;
using System.Collections.Generic;
using System;

public class BattleResultUIView : SlideUIMenu 
{
    public Action OnEnd;

    public GameObject uiRobotLoser;
    public GameObject uiRobotWinner;
    public TextMeshProUGUI title;
    public TextMeshProUGUI subTitle;
    public Text timeLabel;
    public GameObject timeTag;
    public BattleResultUI_BattleInfo battleInfo;
    public BattleResultUI_QuickBattleInfo quickBattleInfo;
    public UIButton continueButton;

    public void Show( RBModel model, bool isQuickBattleMode )
    {
        // Binds the UI input controller to P1 and the device of user 0, so continue is driven by
        // the first user's input.
        PersistentMonoSingleton<UIInputManager>.Instance.inputController.SetInputIndex(InputIndex.P1);
        PersistentMonoSingleton<UIInputManager>.Instance.InputModule.Device =
            PersistentMonoSingleton<UserManager>.Instance.GetActiveInputDeviceForUser(0);
        RBRobot winner;
        RBRobot loser;
        RBRobot robot = model.playerManager.winner;
        List<RBRobot> losers = model.playerManager.losers;
        // Only the first recorded loser is shown. With no losers recorded, the robot in player
        // slot 0 is used instead, even if it is also the winner.
        if (losers.Count > 0)
        {
            loser = losers[0];
        }
        else
        {
            var player = (model.playerManager.players[0] as RBRobot);
            loser = player;
        }
        winner = robot;

        continueButton.GetComponentInChildren<UiTextButton>().SetText(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_continue").ToUpper());
        // The template's #robot1Name token becomes the winner's robot name and #robot2Name the
        // loser's, before the whole title is upper-cased.
        var title = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_robot_defeated_robot");
        title = title.Replace("#robot1Name", winner.robot.RobotName);
        title = title.Replace("#robot2Name", loser.robot.RobotName);
        this.title.text = title.ToUpper();
        var subTitle = string.Empty;
        if ( PersistentMonoSingleton<Main>.Instance.isMultiplayer )
        {
            BattleConfig battleConfig = model.scene.game.battleConfig;
            string winnerName;
            string loserName;
            // Reads exactly two users at indexes 0 and 1 and matches the winner by robot
            // reference. If user 0's robot is not the winner's, user 1 is credited as winner.
            RUser rUser = battleConfig.userList[0];
            RUser rUser2 = battleConfig.userList[1];
            if (rUser.Robot == winner.robot)
            {
                winnerName = rUser.Name;
                loserName = rUser2.Name;
            }
            else
            {
                winnerName = rUser2.Name;
                loserName = rUser.Name;
            }
            subTitle = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_robot_beats_robot");
            subTitle = subTitle.Replace("#robot1Name", winnerName);
            subTitle = subTitle.Replace("#robot2Name", loserName);
        }
        this.subTitle.text = subTitle.ToUpper();

        uiRobotLoser = RBUIUtil.CreateUIRobot(
            uiRobotLoser, 
            loser.Character, 
            RBUIAnimationName.Lose);
        uiRobotWinner = RBUIUtil.CreateUIRobot(
            uiRobotWinner, 
            winner.Character, 
            RBUIAnimationName.Win);

        battleInfo.gameObject.SetActive(!isQuickBattleMode);
        quickBattleInfo.gameObject.SetActive(isQuickBattleMode);

        if (isQuickBattleMode)
        {
            // Quick battle stats follow the non-AI side: if the winner's controller is AI, the
            // loser's figures are shown instead.
            var quickBattleRobot = winner.Controller.IsAI ? loser : winner;
            // Overkill is the loser's health negated. Clamp with min 0 turns negatives into 0:
            // health -30 gives 30, health 10 gives -10 and then 0. When the shown robot is the
            // loser, overkill is forced to 0.
            var overkill = -loser.robot.Health;
            overkill = (quickBattleRobot == winner) ? Mathf.Clamp(overkill, 0, overkill) : 0;
            quickBattleInfo.Init(quickBattleRobot, overkill);
        }
        else
        {
            // True when the winner's recorded arch enemy id equals the loser's arena robot id.
            // This drives the fixed arch enemy bonus in the money panel.
            var isOpponentArchEnemy = 
                winner.robot.archEnemyId == loser.robot.arenaRobotId;
            // For a human loser whose arch enemy is not already the winner, and whose winner is
            // neither Kernel nor EliteSentry, the tournament is flagged and the winner's id is
            // stored as the last killer.
            if (!loser.robot.isAI)
            {
                if (loser.robot.archEnemyId != winner.robot.Character.robotId
                    && winner.robot.Character.robotId != CharacterId.Kernel
                    && winner.robot.Character.robotId != CharacterId.EliteSentry
                    )
                {
                    //New arch enemy reached
                    PersistentMonoSingleton<Main>.Instance.currentTournament.newArchEnemy = true;
                    loser.robot.tournamentLastKilledBy = winner.robot.Character.robotId;
                }
            }
            // Stays false in single player. In multiplayer it is true only when the versus mode
            // option id is exactly "CashBonanza", which controls the cash tokens row.
            bool isCashWinRule = false;
            if( PersistentMonoSingleton<Main>.Instance.isMultiplayer )
            {
                isCashWinRule = model.scene.game.versusMatch.versusConfig.modeOption.id == "CashBonanza";
            }
            battleInfo.Init(winner, isOpponentArchEnemy, isCashWinRule);
        }

        timeTag.SetActive(PersistentMonoSingleton<Main>.Instance.isOnline);

        Intro();

        // The handler is added on each Show, and OnContinueButtonClick removes it on the first
        // click.
        continueButton.OnClick += OnContinueButtonClick;
    }

    void OnContinueButtonClick()
    {
        continueButton.OnClick -= OnContinueButtonClick;

        Outro(delegate(){
            if (OnEnd != null)
            {
                OnEnd();
            }
        });
    }
}
