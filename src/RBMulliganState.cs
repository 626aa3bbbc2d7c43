/*
 * Runs the opening mulligan, where each robot in turn receives a set of free starting cards.
 * Robots that can mulligan see them in a selection panel; the others get them added directly.
 * Robots are visited by index, and between them a pass-device overlay appears when the model says
 * the device must be handed over. After the last robot the state moves to turn start, either
 * directly, through a final handover overlay if the turn owner differs, or, online, after both
 * players report ready. Online, Reason also counts down a 20-second limit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RBMulliganState : RBState
{
    /// <summary>
    /// Index into robotList of the robot whose mulligan is in progress. MoveToNexMulligan advances
    /// it by one.
    /// </summary>
    private int currentRobotIndex;
    private List<RBRobot> robotList;

    private RBOnlineUserController p1UserController;
    private RBOnlineUserController p2UserController;

    private PassDeviceOverlay passDeviceOverlay;
    private RBBattleMulliganUIView battleMulliganUIView;
    private RBMessageFadeUIView messageFadeUIView;
    /// <summary>
    /// Set by EndState so the online countdown in Reason stops pressing or updating the panel.
    /// </summary>
    private bool hasEnded;

    public override void Enter()
    {
        currentRobotIndex = 0;
        robotList = context.playerManager.Players;

        // The tutorial skips the mulligan and goes straight to turn start.
        if (PersistentMonoSingleton<Main>.Instance.useTutorial)
        {
            context.StateMachine.ChangeState("RBStartTurnState");
        }
        else
        {
            ShowMulliganPanel(robotList[currentRobotIndex]);
        }
        base.Enter();
    }

    public override void Exit()
    {
        // Exit destroys whichever panels are still alive. Both ready handlers are removed because
        // either one may be attached to the overlay.
        if (battleMulliganUIView != null)
        {
            battleMulliganUIView.OnClose -= OnMulliganUIViewClose;
            Object.Destroy(battleMulliganUIView.gameObject);
        }
        if (passDeviceOverlay != null)
        {
            passDeviceOverlay.readyButton.OnClick -= OnReadyButtonClick_P1;
            passDeviceOverlay.readyButton.OnClick -= OnReadyButtonClick_P2;
            Object.Destroy(passDeviceOverlay.gameObject);
        }

        if (messageFadeUIView != null)
        {
            Object.Destroy(messageFadeUIView.gameObject);
        }
        base.Exit();
    }


    public override void Reason()
    {
        base.Reason();


        if (PersistentMonoSingleton<Main>.Instance.isOnline && !hasEnded)
        {
            // The online limit is 20 seconds; once past it, the done button's handler is invoked.
            // Before that, the label shows the whole seconds left, e.g. 20 - 7.6 = 12.4 floors to
            // 12.
            if (elapsedTimeInState > 20 && battleMulliganUIView != null)
            {
                battleMulliganUIView.doneButton.onButtonClick();
            }
            else if (battleMulliganUIView != null)
            {
                int currentTime = Mathf.FloorToInt(20 - elapsedTimeInState);
                battleMulliganUIView.timeLabel.text = currentTime.ToString();
            }
        }
    }

    private void ShowMulliganPanel(RBRobot robot)
    {
        // Nothing is shown once the server connection is lost, which also halts the chain of
        // robots.
        if(!context.scene.game.BattleState.CheckDisconnectedFromServer())
        {
            // Robots without mulligan get their cards at once and the loop moves on. This can
            // recurse through MoveToNexMulligan when no device pass is needed.
            if (!robot.Controller.CanUseMulligan)
            {
                DrawAIHand(robot);
                MoveToNexMulligan();
            }
            else
            {
                string roomMessage = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_select_tokens");
                if (PersistentMonoSingleton<Main>.Instance.isMultiplayer)
                {
                    // In multiplayer the robot's name is put in front of the localized select
                    // message.
                    roomMessage = robot.Name + " " + roomMessage;
                }
                
                battleMulliganUIView = UIMenu.IntantiateUIMenu<RBBattleMulliganUIView>(MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase.battleMulliganUIView);
                // The cards are drawn before the panel opens. The panel's close event returns the
                // robot and the chosen card list.
                battleMulliganUIView.Show(roomMessage, robot, DrawCardList(robot));
                battleMulliganUIView.OnClose += OnMulliganUIViewClose;
            }
        }
    }

    private void MoveToNexMulligan()
    {
        // The index is incremented first, so the checks below refer to the next robot; a value
        // equal to Count means all robots are done.
        currentRobotIndex++;
        if (currentRobotIndex < robotList.Count)
        {
            RBRobot robot = robotList[currentRobotIndex];

            if (context.scene.model.HasToPassDevice)
            {
                passDeviceOverlay = ObjectX.Instantiate(MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase.passDeviceOverlayPrefab);
                passDeviceOverlay.Show(robot.Controller.user.Name, robot.Character.Name);
                // Removing the handler before adding it keeps at most one subscription on the
                // overlay's ready button.
                passDeviceOverlay.readyButton.OnClick -= OnReadyButtonClick_P1;
                passDeviceOverlay.readyButton.OnClick += OnReadyButtonClick_P1;
            }
            else
            {
                ShowMulliganPanel(robot);
            }
        }
        else if(context.scene.model.HasToPassDevice)
        {
            // After the last robot, index - 1 is the robot just finished. With two robots the
            // index is 2, so prevRobot is robotList[1]. If the round's turn owner differs, the
            // device goes to them before the turn starts.
            RBRobot prevRobot = robotList[(currentRobotIndex - 1)];
            RBRobot currentRobot = (RBRobot)context.scene.model.turnManager.currentRound.CurrentTurnOwner;

            if (prevRobot != currentRobot)
            {
                passDeviceOverlay = ObjectX.Instantiate(MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase.passDeviceOverlayPrefab);
                passDeviceOverlay.Show(currentRobot.Controller.user.Name, currentRobot.Character.Name);
                passDeviceOverlay.readyButton.OnClick -= OnReadyButtonClick_P2;
                passDeviceOverlay.readyButton.OnClick += OnReadyButtonClick_P2;
            }
            else
            {
                EndState();
            }
        }
        else
        {
            EndState();
        }
    }

    private IEnumerator MoveToNextMulliganCoroutine()
    {
        // Half-second pause between one robot's panel closing and the next step.
        yield return new WaitForSeconds(0.5f);
        MoveToNexMulligan();
    }

    private void OnReadyButtonClick_P1()
    {
        passDeviceOverlay.readyButton.OnClick -= OnReadyButtonClick_P1;
        Object.Destroy(passDeviceOverlay.gameObject);
        // currentRobotIndex was already advanced, so this opens the panel for the robot the device
        // was passed to.
        ShowMulliganPanel(robotList[currentRobotIndex]);
    }

    private void OnReadyButtonClick_P2()
    {
        passDeviceOverlay.readyButton.OnClick -= OnReadyButtonClick_P2;
        Object.Destroy(passDeviceOverlay.gameObject);
        // The final handover goes straight to turn start without running EndState.
        context.StateMachine.ChangeState("RBStartTurnState");
    }

    private void OnMulliganUIViewClose(RBRobot robot, List<RBActionCard> cardList)
    {
        // The panel is unsubscribed and destroyed before the chosen cards are added and the next
        // step is scheduled.
        battleMulliganUIView.OnClose -= OnMulliganUIViewClose;
        Object.Destroy(battleMulliganUIView.gameObject);

        AddCardListToHand(robot, cardList);

        MonoSingleton<MonoBehaviourProxy>.Instance.StartCoroutine(MoveToNextMulliganCoroutine());
    }

    private void DrawAIHand(RBRobot robot)
    {
        List<RBActionCard> cardList = DrawCardList(robot);
        AddCardListToHand(robot, cardList);
    }

    private List<RBActionCard> DrawCardList(RBRobot robot)
    {
        List<RBActionCard> cardList = new List<RBActionCard>();
        // Draws exactly RBGameProperties.FirstTurnFreeCards cards, one DrawForMulligan call each;
        // zero gives an empty list.
        for (int i = 0; i < RBGameProperties.FirstTurnFreeCards; i++)
        {
            RBActionCard actionCard = robot.actionDeck.DrawForMulligan();
            cardList.Add(actionCard);
        }
        return cardList;
    }

    private void AddCardListToHand(RBRobot robot, List<RBActionCard> actionCardList)
    {
        foreach (RBActionCard actionCard in actionCardList)
        {
            robot.Controller.AddActionCardToHand(actionCard, 0);
        }
    }

    private void EndState()
    {
        hasEnded = true;

        // Online play expects two robots whose controllers are online user controllers. Only the
        // first controller is marked ready here, and the second one's flag is polled.
        if (PersistentMonoSingleton<Main>.Instance.isOnline)
        {
            p1UserController = (RBOnlineUserController)robotList[0].Controller;
            p2UserController = (RBOnlineUserController)robotList[1].Controller;

            p1UserController.SetMulliganReady();
            MonoSingleton<MonoBehaviourProxy>.Instance.StartCoroutine(CheckIsOpponentReady());
        }   
        else
        {
            context.StateMachine.ChangeState("RBStartTurnState");
        }
    }

    private IEnumerator CheckIsOpponentReady()
    {
        // The waiting message appears only if someone is still not ready when polling starts.
        if (!p1UserController.IsMulliganReady || !p2UserController.IsMulliganReady)
        {
            string message = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_opponent_choosing");
            messageFadeUIView = UIMenu.IntantiateUIMenu<RBMessageFadeUIView>(MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase.messageFadeUIPrefab);
            messageFadeUIView.Show(message);
        }

        bool hasOpponentDisconnected = false;
        // Polls every 0.25 seconds. On a server disconnect the loop breaks, the message is removed
        // and no state change happens.
        while (!p1UserController.IsMulliganReady || !p2UserController.IsMulliganReady)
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
            context.StateMachine.ChangeState("RBStartTurnState");
        }
    }
}
