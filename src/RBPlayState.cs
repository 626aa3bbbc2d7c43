/*
 * Drives a player's turn in battle. Enter points the cursor and HUD at the robot that owns the
 * current turn, rebuilds its moves and subscribes to card draw and combo events. If an invitation
 * message is waiting, it hands over to RBAcceptOnlineInvitationState. Update runs that robot's
 * controller each frame after the base reasoning step, and from the frame a five-second countdown
 * reaches zero it checks the server connection. A card drawn or comboed by a human can trigger one
 * of four things: a help-mode introduction, a new-card overlay, a combo hint or a combo tutorial.
 * Ending the turn moves to RBPassDeviceState, and Exit unhooks the handlers and destroys any open
 * pause menu or card overlay.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class RBPlayState : RBState
{
    /// <summary>
    /// When false, CheckForMessage never shows the new-card overlay and falls through to the combo
    /// checks instead.
    /// </summary>
    public bool checkForNewCard = true;
    
    private PauseMenuUIView pauseMenuUIView;
    private RBRobot currentRobot;
    private NewCardMessageOverlay newCardMessageBox;
    private bool inPause;
    /// <summary>
    /// Seconds until Update checks the server connection; Enter sets it to 5 and also checks once
    /// immediately.
    /// </summary>
    private float checkDisconnectedTimer;

    public RBPlayState() : base() { }

    public override void Enter()
    {
        base.Enter();

        // The current turn's owner is cached here and used by Update, the pause guard and every
        // hint check until the next Enter.
        currentRobot = (RBRobot)context.turnManager.currentRound.currentTurn.owner;
		context.scene.controller.cursor.gamePadCursor.ChangeRobot(currentRobot);
		context.scene.view.view.gameHUDView.SetMenuActive(true);
		context.scene.view.view.gameHUDView.UpdateTurn(this.currentRobot);
		// The cursor is shown only when the active player's controller can use it; the pause
		// handler below tests the same flag on the current robot's controller.
		context.scene.controller.cursor.SetActive(context.playerManager.ActivePlayer.Controller.CanUseCursor);

        // Rebuilt on each entry; OnActionCardDrawn rebuilds it again after each draw, and
        // HandleOnHelpModeMessageEnd undoes the empty move list set by ShowInfoPopUpMessage.
        currentRobot.Controller.moveManager.RebuildMoves();

        // Removing before adding keeps a single subscription per handler even if Enter runs twice
        // with no Exit in between.
        RBMessageBus.OnActionCardDrawn -= OnActionCardDrawn;
        RBMessageBus.OnActionCardComboed -= OnActionCardComboed;
        RBMessageBus.OnActionCardDrawn += OnActionCardDrawn;
        RBMessageBus.OnActionCardComboed += OnActionCardComboed;

        // The first check happens right away; Update then counts this value down by frame time.
        checkDisconnectedTimer = 5f;
        context.scene.game.BattleState.CheckDisconnectedFromServer();

        // A pending invitation switches straight to the invitation pop-up state, and the lines
        // below still run once that ChangeState call returns.
        if (!String.IsNullOrEmpty(PersistentMonoSingleton<PlatformManager>.Instance.lastInvitationMessage))
        {
            this.context.StateMachine.ChangeState("RBAcceptOnlineInvitationState");
        }

        inPause = false;
        // Attached on every Enter and detached in Exit, so the HUD pause button is handled only
        // between the two.
        context.scene.view.view.gameHUDView.OnPauseButtonClick += HandleOnPauseButtonClick;
    }

    public override void Update(float deltaTime)
    {
        base.Reason();

        checkDisconnectedTimer -= deltaTime;
        if (checkDisconnectedTimer <= 0f)
        {
            context.scene.game.BattleState.CheckDisconnectedFromServer();
        }

        currentRobot.Controller.Update(deltaTime);
    }

    public override void Exit()
    {
        // A state change can come from an executed move, help mode or the invitation check while
        // pop-ups are still open, so Exit removes every handler this state may have attached and
        // destroys its open overlays.
        base.Exit();
        context.scene.view.view.gameHUDView.EndTurn();
        RBMessageBus.OnActionCardDrawn -= OnActionCardDrawn;
        RBMessageBus.OnActionCardComboed -= OnActionCardComboed;
        RBMessageBus.OnShowInfoPopUp -= OnShowInfoPopUp;

        if (pauseMenuUIView != null)
        {
			pauseMenuUIView.quitButton.OnClick -= HandleOnQuitButtonClick;
			pauseMenuUIView.resumeButton.OnClick -= HandleOnResumeButtonClick;
			pauseMenuUIView.OnEnd -= HandleOnPauseMenuEnd;
            Object.Destroy((Object)pauseMenuUIView.gameObject);
        }

        if (newCardMessageBox != null)
        {
            newCardMessageBox.OnEnd -= OnNewCardMessageClose;
			// Both close handlers are removed because the same field holds either the new-card
			// overlay or the combo overlay.
			newCardMessageBox.OnEnd -= OnComboMessageClose;
            Object.Destroy((Object)newCardMessageBox.gameObject);
        }

		// Hides the quit confirmation in case the state is left while it is still showing.
		context.scene.view.view.uiPanels.yesNoPopUpView.Hide();
		context.scene.view.view.gameHUDView.OnPauseButtonClick -= HandleOnPauseButtonClick;
		context.scene.view.view.uiPanels.OnInfoPopUpHidden -= OnInfoPopUpHidden;
		context.scene.view.view.uiPanels.tutorialPopUpView.mainMessageBox.onMessageEnd -= OnInfoPopUpMessageEnd;
		context.scene.view.view.gameHUDView.helpMode.helpModeButton.OnClick -= HandleOnHelpModeButtonClick;
		context.scene.view.view.uiPanels.tutorialPopUpView.mainMessageBox.onMessageEnd -= HandleOnHelpModeMessageEnd;
    }

    #region Pause

    private void HandleOnPauseButtonClick()
    {
        // The pause button is ignored for cursor-capable or AI controllers; only other non-AI
        // controllers open this state's own pause menu.
        if (currentRobot.Controller.CanUseCursor || currentRobot.Controller.IsAI)
            return;

        // inPause stops a second menu from opening; CancelQuit and HandleOnPauseMenuEnd clear it.
        if (inPause == false)
        {
            inPause = true;
            ShowPauseMenu();
        }
    }

    private void ShowPauseMenu()
    {
        // SetInstantiatePosition is called on the database prefab before IntantiateUIMenu builds
        // the menu from it.
        var arenaDatabase = MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase;
        arenaDatabase.pauseMenuUIView.SetInstantiatePosition();

        // Unlike RBPauseState, the title here is always the tournament arena name, with no
        // multiplayer or quick battle variant.
        string arenaName = PersistentMonoSingleton<Main>.Instance.currentTournament.RetrieveCurrentArenaName();

        this.pauseMenuUIView = UIMenu.IntantiateUIMenu<PauseMenuUIView>(arenaDatabase.pauseMenuUIView);
        this.pauseMenuUIView.Show(arenaName);
        this.pauseMenuUIView.transform.SetParent(context.scene.view.transform);
        this.pauseMenuUIView.quitButton.OnClick += HandleOnQuitButtonClick;
        this.pauseMenuUIView.resumeButton.OnClick += HandleOnResumeButtonClick;
    }

    private void HandleOnQuitButtonClick()
    {
        // Hiding the menu object and disabling its input leaves only the yes/no pop-up to answer;
        // CancelQuit reverses both.
        this.pauseMenuUIView.gameObject.SetActive(false);
        this.pauseMenuUIView.SetMenuActive(false);
        string str = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_warning_quit_game").ToUpper();
        context.scene.view.view.uiPanels.yesNoPopUpView.Show(str, OnYesButtonClick, OnNoButtonClick);
    }

    private void HandleOnResumeButtonClick()
    {
        // OnEnd is hooked only on this resume path, so quitting never reaches
        // HandleOnPauseMenuEnd.
        this.pauseMenuUIView.Close();
        this.pauseMenuUIView.OnEnd += HandleOnPauseMenuEnd;
    }

    private void OnYesButtonClick()
    {
        // The pause menu's button handlers are left attached here for Exit to remove.
        LoadMainMenu();
    }

    private void OnNoButtonClick()
    {
        CancelQuit();
    }

    /// <summary>
    /// Unhooks and destroys the menu, then clears inPause so the pause button can open a fresh
    /// menu.
    /// </summary>
    private void HandleOnPauseMenuEnd()
    {
		this.pauseMenuUIView.quitButton.OnClick -= HandleOnQuitButtonClick;
		this.pauseMenuUIView.resumeButton.OnClick -= HandleOnResumeButtonClick;
        this.pauseMenuUIView.OnEnd -= HandleOnPauseMenuEnd;
        Object.Destroy((Object)pauseMenuUIView.gameObject);
        inPause = false;
    }

    /// <summary>
    /// The quit and resume handlers stay attached, so the reshown menu's buttons still respond.
    /// </summary>
    private void CancelQuit()
    {
		this.pauseMenuUIView.gameObject.SetActive(true);
        this.pauseMenuUIView.SetMenuActive(true);
        inPause = false;
        context.scene.view.view.uiPanels.yesNoPopUpView.Hide();
    }

    #endregion

    #region New Card Message

    /// <summary>
    /// Runs for any robot's draw: moves are rebuilt for the current robot first, and the hint and
    /// boost counting below run only when the drawing robot is not AI.
    /// </summary>
    private void OnActionCardDrawn(RBRobot robot, RBActionCard actionCard)
    {
        this.currentRobot.Controller.moveManager.RebuildMoves();

        if (robot.Controller.IsAI == false)
        {
            // Whether a pop-up may appear is read from the current turn's controller, not from the
            // drawing robot's.
            if (this.currentRobot.Controller.CanShowNewCardPopUp)
            {
                CheckForMessage(actionCard);
            }

            if (actionCard.IsStandardBoostCard())
            {
                // Keeps a saved running total of standard boost cards drawn by non-AI robots; a
                // stored 3 becomes 4 after the next such draw.
                int numDrawnBoosts = GameSaveManager.RetrieveIntValue(GameSaveDataId.numDrawnBoosts);
                GameSaveManager.StoreIntValue(GameSaveDataId.numDrawnBoosts, numDrawnBoosts + 1);
            }
        }
    }

    private void OnActionCardComboed(RBRobot robot, RBActionCard actionCard)
    {
        if (robot.Controller.IsAI == false)
        {
            if (this.currentRobot.Controller.CanShowNewCardPopUp)
            {
                CheckForMessage(actionCard);
            }
        }
    }

    /// <summary>
    /// Picks one hint per card event, in priority order. First comes the one-time help-mode
    /// introduction, only when the tutorial is off and outside multiplayer. Next is the new-card
    /// overlay, then the one-time combo hint from round index 3 on, and otherwise the combo
    /// tutorial check.
    /// </summary>
    private void CheckForMessage(RBActionCard actionCard)
    {
        bool hasSeenHelpModeMessage = GameSaveManager.RetrieveBoolValue(GameSaveDataId.hasSeenHelpModeMessage);

        if (PersistentMonoSingleton<Main>.Instance.useTutorial == false &&
            hasSeenHelpModeMessage == false && 
            PersistentMonoSingleton<Main>.Instance.isMultiplayer == false)
        {
            // Gamepad players go straight to the help-mode message; others first see the
            // click-and-hold pop-up chain, which ends in the same message.
            if (PersistentMonoSingleton<UIInputManager>.Instance.IsGamepadInputMode)
            {
                ShowHelpModeMessage();
            }
            else
            {
                ShowInfoPopUpMessage();
            }

            // Stored as soon as the introduction starts, so it counts as seen even if its chain is
            // never finished.
            GameSaveManager.StoreBoolValue(GameSaveDataId.hasSeenHelpModeMessage, true);
        }
        else if (checkForNewCard && RBCardFactory.IsNewCard(actionCard.cardId))
        {
            // Checked only after the introduction is already seen or does not apply, so a new card
            // drawn on the first qualifying event gets no overlay that time.
            ShowNewCardMessage(actionCard);
        }
        else if (PersistentMonoSingleton<Main>.Instance.useTutorial == false && context.turnManager.RoundIndex >= 3 && GameSaveManager.RetrieveBoolValue(GameSaveDataId.hasShownComboMessage) == false)
        {
            // Example: at RoundIndex 3 with no stored combo flag, the hint shows only if energy
            // covers ComboEnergyCost and the hand has a combo. If either fails, nothing is shown
            // this time and CheckForComboTutorial is skipped.
            bool hasEnoughEnergy = currentRobot.Energy >= this.currentRobot.moveCostManager.ComboEnergyCost;
            bool hasComboAvailable = currentRobot.hand.HasComboAvailable();

            if (hasEnoughEnergy && hasComboAvailable)
            {
                ShowComboMessage();
            }
        }
        else
        {
            CheckForComboTutorial();
        }
    }

    private void CheckForComboTutorial()
    {
        // The combo tutorial needs single player, a currentBattleIndex of at least 6 and the combo
        // hint already shown.
        if (PersistentMonoSingleton<Main>.Instance.isMultiplayer)
            return;

        if (PersistentMonoSingleton<Main>.Instance.currentBattleIndex < 6)
            return;

        if (GameSaveManager.RetrieveBoolValue(GameSaveDataId.hasShownComboMessage) == false)
            return;

        int comboCount = GameSaveManager.RetrieveIntValue(GameSaveDataId.comboCount);

        // 0 means no tutorial, 1 the first showing and 2 the repeat. Example: comboCount 6 with
        // the first tutorial unseen fails the first test (6 > 4), so it qualifies for 2 if the
        // repeat flag is unset; comboCount 9 qualifies for neither.
        int shouldShowComboTutorial = 0;
        if (comboCount <= 4 && GameSaveManager.RetrieveBoolValue(GameSaveDataId.hasShownComboTutorial) == false)
        {
            Debug.Log("CheckForComboTutorial: eligible for T1");
            shouldShowComboTutorial = 1;
        }
        else if (comboCount <= 8 && GameSaveManager.RetrieveBoolValue(GameSaveDataId.hasShownComboTutorialAgain) == false)
        {
            Debug.Log("CheckForComboTutorial: eligible for T2");
            shouldShowComboTutorial = 2;
        }

        if (shouldShowComboTutorial > 0)
        {
            int comboEnergyCost = this.currentRobot.moveCostManager.ComboEnergyCost;
            int energyCostForPlayingUpgradeDefenseCard = this.currentRobot.moveCostManager.RetrievePlayUpgradeDefenceCardEnergyCost();

            // The robot must afford a combo plus an upgrade-defence play (costs of 2 and 1, for
            // example, need energy of at least 3) and must have exactly one filled defence slot.
            if (currentRobot.Energy >= comboEnergyCost + energyCostForPlayingUpgradeDefenseCard &&
                currentRobot.defenceCircuit.NumFilledSlots == 1)
            {
                List<RBActionCard> hand_upgradeDefenceCardList = currentRobot.hand.RetrieveCardListByType(RBCardType.UpgradeDefence);
                // Offered only when no plain UpgradeDefence card is in hand, so the upgrade has to
                // come from an UpgradeEither combo; the first such combo is the one demonstrated.
                if (hand_upgradeDefenceCardList.Count == 0)
                {
                    List<ComboMoveData> hand_ComboMoveDataList = currentRobot.hand.RetrieveComboMoveDataListByCardType(RBCardType.UpgradeEither);
                    if (hand_ComboMoveDataList.Count > 0)
                    {
                        if (shouldShowComboTutorial == 1)
                        {
                            // The flag is saved before the tutorial is created, so each tier is
                            // offered at most once even if the tutorial is abandoned.
                            GameSaveManager.StoreBoolValue(GameSaveDataId.hasShownComboTutorial, true);
                        }
                        else
                        {
                            GameSaveManager.StoreBoolValue(GameSaveDataId.hasShownComboTutorialAgain, true);
                        }

                        context.scene.CreateComboTutorial(currentRobot, hand_ComboMoveDataList[0], (shouldShowComboTutorial == 2));
                    }
                }
            }
        }
    }

    private void ShowNewCardMessage(RBActionCard actionCard)
    {
        context.scene.controller.cursor.SetActive(false);

        // One flag per card, keyed by GameSaveDataId.hasShownCard, an underscore and the card id.
        GameSaveManager.StoreBoolValue(GameSaveDataId.hasShownCard + "_" + actionCard.cardId, true);

        // Title and description keys are built from the card id; the description is upper-cased
        // through the text database's own ToUpper instead of string.ToUpper.
        string cardName = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_new_card_" + actionCard.cardId + "_title").ToUpper();
        string cardDescription = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_new_card_" + actionCard.cardId + "_desc");
        cardDescription = MonoSingleton<LocalizedTextDatabase>.Instance.ToUpper(cardDescription);

        this.newCardMessageBox = UIMenu.IntantiateUIMenu<NewCardMessageOverlay>(MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase.newCardMessageOverlayPrefab);
        this.newCardMessageBox.OnEnd += OnNewCardMessageClose;
		this.newCardMessageBox.Init();
        this.newCardMessageBox.ShowMessage(cardName, cardDescription, actionCard, false);
    }

    /// <summary>
    /// Restores the cursor hidden in ShowNewCardMessage and reactivates the HUD menu.
    /// </summary>
    private void OnNewCardMessageClose()
    {
        this.newCardMessageBox.OnEnd -= OnNewCardMessageClose;
        Object.Destroy(this.newCardMessageBox.gameObject);

        context.scene.controller.cursor.SetActive(true);
        context.scene.view.view.gameHUDView.SetMenuActive(true);
    }

    #endregion

    #region InfoPopUp Message
    private void ShowInfoPopUpMessage()
    {
        // The hint points at the opponent's slot: the box sits half a unit below its UI transform
        // and the arrow half a unit above, both converted to screen space through the battle
        // camera.
        RBRobotSlotView robotSlotView = context.scene.view.view.battlefield.RetrieveRobotSlotViewByRobotModel(this.currentRobot.RetrieveOpponent());

        UnityEngine.Vector3 arrowPosition = robotSlotView.UI.transform.position + UnityEngine.Vector3.up * 0.5f;
        UnityEngine.Vector3 messagePosition = robotSlotView.UI.transform.position + UnityEngine.Vector3.down * 0.5f;

        UnityEngine.Vector3 boxPositionOnScreen = ScreenDimension.WorldToScreenPosition(context.scene.view.view.camerasManager.battleCamera, messagePosition);
        UnityEngine.Vector3 arrowPositionOnScreen = ScreenDimension.WorldToScreenPosition(context.scene.view.view.camerasManager.battleCamera, arrowPosition);

        string messageOne = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_tutorial_1_1_click_and_hold");

        context.scene.view.view.uiPanels.tutorialPopUpView.ShowContextMessage(boxPositionOnScreen, messageOne, false, arrowPositionOnScreen, PopUpArrowPosition.Up);

        // Set to 2 here and zeroed in OnShowInfoPopUp once a robot-slot pop-up opens.
        context.scene.controller.cursor.popUpTimer = 2.0f;

        RBMessageBus.OnShowInfoPopUp += OnShowInfoPopUp;

        // Moves and token pick-up stay blocked until HandleOnHelpModeMessageEnd restores them; the
        // HUD menu comes back in ShowHelpModeMessage.
        this.currentRobot.Controller.moveManager.SetValidMoveList(new List<RBMove>());
        context.scene.view.view.gameHUDView.SetMenuActive(false);
        context.scene.controller.cursor.SetCanPickUpTokens(false);
    }

    /// <summary>
    /// Pop-ups of any other type are ignored and the subscription stays, so only a robot-slot
    /// pop-up moves the chain on.
    /// </summary>
    public void OnShowInfoPopUp(IInfoPopUpInteractable infoPopUpInteractable, float timer)
    {
        if (infoPopUpInteractable.popUpType == InfoPopUpType.RobotSlot)
        {
            context.scene.controller.cursor.popUpTimer = 0f;

            RBMessageBus.OnShowInfoPopUp -= OnShowInfoPopUp;

            // The next step waits for the panels' info-pop-up-hidden event instead of continuing
            // here.
            context.scene.view.view.uiPanels.OnInfoPopUpHidden += OnInfoPopUpHidden;
            context.scene.view.view.uiPanels.tutorialPopUpView.HideContextMessage();
        }
    }

    private void OnInfoPopUpHidden()
    {
        context.scene.view.view.uiPanels.OnInfoPopUpHidden -= OnInfoPopUpHidden;

        string messageTwo = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_tutorial_1_1_click_and_hold_popup");
           
        context.scene.view.view.uiPanels.tutorialPopUpView.ShowMessage(messageTwo);
        context.scene.view.view.uiPanels.tutorialPopUpView.mainMessageBox.onMessageEnd += OnInfoPopUpMessageEnd;
    }

    /// <summary>
    /// The last step of the non-gamepad chain: when the explanatory message ends, the help-mode
    /// message follows.
    /// </summary>
    private void OnInfoPopUpMessageEnd()
    {
        context.scene.view.view.uiPanels.tutorialPopUpView.mainMessageBox.onMessageEnd -= OnInfoPopUpMessageEnd;
        ShowHelpModeMessage();
    }

    #endregion

    #region HelpMode Message

    private void ShowHelpModeMessage()
    {
        context.scene.controller.cursor.SetActive(false);

        this.context.scene.view.view.gameHUDView.SetMenuActive(true);
        // The HUD menu is re-enabled but its pause and taunt buttons are switched off during the
        // tutorial; HandleOnHelpModeMessageEnd switches them back on.
        this.context.scene.view.view.gameHUDView.pauseButton.SetButtonActive(false);
        this.context.scene.view.view.gameHUDView.tauntButton.SetButtonActive(false);

        string message = MonoSingleton<LocalizedTextDatabase>.Instance.RetrieveTextForGamePad("rb_help_mode_tutorial");
        UnityEngine.Vector3 arrowPosition = this.context.scene.view.view.gameHUDView.helpMode.transform.position;
        // The message box sits 50 units lower on Y than the help-mode control, with the arrow
        // pointing up at it.
        UnityEngine.Vector3 messagePosition = arrowPosition.AddY(-50f);
        this.context.scene.view.view.uiPanels.tutorialPopUpView.ShowContextMessage(messagePosition, message, false, arrowPosition, PopUpArrowPosition.Up);
        context.scene.view.view.gameHUDView.helpMode.helpModeButton.OnClick += HandleOnHelpModeButtonClick;
    }

    private void HandleOnHelpModeButtonClick()
    {
        // Switching to RBEmptyState runs this state's Exit, which unhooks this handler among
        // others. The second message's end handler is attached after that, so it still fires and
        // moves on to RBHelpModeState.
        context.scene.view.view.gameHUDView.helpMode.SetOff();
        context.StateMachine.ChangeState("RBEmptyState");
        context.scene.view.view.gameHUDView.helpMode.helpModeButton.OnClick -= HandleOnHelpModeButtonClick;

        context.scene.view.view.uiPanels.tutorialPopUpView.HideContextMessage();

        string nextMessage = MonoSingleton<LocalizedTextDatabase>.Instance.RetrieveTextForGamePad("rb_help_mode_tutorial_2");
        context.scene.view.view.uiPanels.tutorialPopUpView.ShowMessage(nextMessage);
        context.scene.view.view.uiPanels.tutorialPopUpView.mainMessageBox.onMessageEnd += HandleOnHelpModeMessageEnd;
    }

    private void HandleOnHelpModeMessageEnd()
    {
        context.scene.view.view.uiPanels.tutorialPopUpView.mainMessageBox.onMessageEnd -= HandleOnHelpModeMessageEnd;

        // Rebuild move because the card used for the tutorial has been discarded,
        // and we need to change the enabled moves back.
        currentRobot.Controller.moveManager.RebuildMoves();

		context.scene.controller.cursor.SetCanPickUpTokens(true);

		context.scene.view.view.gameHUDView.pauseButton.SetButtonActive(true);
		context.scene.view.view.gameHUDView.tauntButton.SetButtonActive(true);
		// Help mode is switched off before the second message and back on here, just before
		// RBHelpModeState is entered.
		context.scene.view.view.gameHUDView.helpMode.SetOn();
		context.StateMachine.ChangeState("RBHelpModeState");
    }

    #endregion

    #region Combo Message

    private void ShowComboMessage()
    {
        context.scene.controller.cursor.SetActive(false);

        string title = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_new_card_combo_title").ToUpper();
        string description = MonoSingleton<LocalizedTextDatabase>.Instance.ToUpper(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_new_card_combo_desc"));
        // The overlay shows a card built here, an UpgradeEither card wrapping new RBFuelCard(5),
        // not a card from the hand.
        RBUpgradeEitherCard comboDemoCard = new RBUpgradeEitherCard(new RBFuelCard(5));

        this.newCardMessageBox = UIMenu.IntantiateUIMenu<NewCardMessageOverlay>(MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase.newCardMessageOverlayPrefab);
		this.newCardMessageBox.Init();
        this.newCardMessageBox.ShowMessage(title, description, comboDemoCard, false);
        this.newCardMessageBox.OnEnd += OnComboMessageClose;
    }

    private void OnComboMessageClose()
    {
        this.newCardMessageBox.OnEnd -= OnComboMessageClose;
        Object.Destroy((Object)newCardMessageBox.gameObject);

        // The combo hint is marked shown only when its overlay closes, and that flag is what lets
        // CheckForComboTutorial proceed on later events.
        GameSaveManager.StoreBoolValue(GameSaveDataId.hasShownComboMessage, true);

        context.scene.controller.cursor.SetActive(true);
        context.scene.view.view.gameHUDView.SetMenuActive(true);
    }

    #endregion

    protected override void HandleOnExecuteMove(RBMove currentMove)
    {
        // Ending a turn switches to RBPassDeviceState before the base handler processes the move.
        if (TypeX.IsTypeOf<RBEndTurnMove>(currentMove))
        {
            context.StateMachine.ChangeState("RBPassDeviceState");
        }

        base.HandleOnExecuteMove(currentMove);
    }
}
