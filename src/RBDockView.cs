/*
 * Drives the player's dock: the action cards, energy wheel, end-turn button, per-side name, money
 * and crown tags, and the combo tag. Init hooks the turn manager, and each turn start re-targets
 * every sub-view at the robot whose turn it is. The turn start also subscribes to that robot's
 * money, turn-timer and move events, which turn end removes again. Between those two points
 * currentTurnRobot and moveManager hold the active turn's state. Battle-state changes slide the
 * dock on or off screen, and every frame a timed turn can spawn a countdown number.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using CardGame;

public class RBDockView : RBMVCView<RBRobot>
{
    // Properties ------------------------
    private float initPosY;
    public DockCardLayoutView cards;
    public EnergyWheelRenderer energyWheel;
    public EndTurnButtonManager endTurnButton;

    // Stuff ---
    private RBRobot currentTurnRobot;
    private RBRobotMoveManager moveManager;

    public GameObject p1Dock;
    public GameObject p2Dock;

    public RBDockComboTagView comboTag;
    public RBRobotMoneyAndNameTag p1TurnTag;
    public RBRobotMoneyAndNameTag p2TurnTag;

    public TextMeshPro p1UserName;
    public TextMeshPro p2UserName;

    public TextMeshPro p1UserMoney;
    public TextMeshPro p2UserMoney;

    public RBDockCrownView p1CrownImage;
    public RBDockCrownView p2CrownImage;

    public GameObject dockFade;

    private Animator animator;

    // Use this for initialization
    public override void Init()
    {
        // The starting Y is stored so the play state can restore the dock after the attack state
        // moves it away.
        initPosY = transform.position.y;
        energyWheel.SetEnergy(0);

        // Removing the handlers before adding them keeps a repeated Init from registering each one
        // twice.
        gameModel.turnManager.OnTurnStart -= HandleOnTurnStart;
        gameModel.turnManager.OnTurnEnd -= HandleOnTurnEnd;
        gameModel.turnManager.OnTurnStart += HandleOnTurnStart;
        gameModel.turnManager.OnTurnEnd += HandleOnTurnEnd;
        p1TurnTag.gameObject.SetActive(false);
        p2TurnTag.gameObject.SetActive(false);

        animator = GetComponent<Animator>();

        // The dock starts hidden and is reactivated by HandleOnTurnStart.
        gameObject.SetActive(false);
        dockFade.SetActive(false);
        comboTag.SetElementActive(false);
        cards.Init(gameModel.scene);
        endTurnButton.InitButtonManager(gameModel.scene);
    }

    void Update()
    {
        UpdateTurnTime();
    }

    public void SetCardSelected(bool isCardSelected)
    {
        // Selecting a card disables the dock's controls and shows the fade overlay, and
        // deselecting reverses both.
        SetDockActive(!isCardSelected);
        dockFade.SetActive(isCardSelected);
    }

    public void SetDockActive(bool isActive)
    {
        endTurnButton.SetEnabled(isActive);
        cards.actionCards.SetNewCardButtonActive(isActive);

        if (!isActive)
        {
            // A disabled dock always hides the combo tag as well.
            SetComboTagActive(false, false);
        }
    }

    public void SetComboTagActive(bool isVisible, bool isEnabled)
    {
        // The tag is shown only when it was requested, the current robot's controller allows
        // combos, and video-capture mode is off. The enabled flag is applied even when the tag is
        // hidden.
        bool isTagActive = isVisible && model.Controller.canCombo && !GameConfig.isVideoCaptureMode;
        comboTag.SetElementActive(isTagActive);
        comboTag.SetTagEnabled(isEnabled);
    }

    /// <summary>
    /// Remembers the last countdown second handled, so each second spawns at most one number.
    /// </summary>
    private int lastCountdownValue = 0;

    private void UpdateTurnTime()
    {
        if (model != null && model.isDockTimed)
        {
            // Remaining seconds are rounded up and clamped to 0 through the turn length. For
            // example, a 30 s turn with 27.2 s elapsed gives ceil(2.8) = 3.
            int castedTime = Mathf.CeilToInt(model.MPTurnTime - model.elapsedTurnTime);
            castedTime = Mathf.Clamp(castedTime, 0, (int)model.MPTurnTime);

            if (model.inTurnCountdown && lastCountdownValue != castedTime) {
                lastCountdownValue = castedTime;

                // Zero is recorded so it is not reprocessed, but no number is spawned for it.
                if (castedTime > 0) {
                    Vector3 position = Vector3.zero + Vector3.up * 4;
                    ScaleNumber scaleNumber = BattleEffectDatabase.InstantiateScaleNumber(position);
                    scaleNumber.Init(castedTime);
                }
            }

        }
    }

    // Event Handling --------------------
    private void HandleOnTurnStart(CardGameTurn startedTurn)
    {
        gameObject.SetActive(true);
        // The turn owner is assumed to be an RBRobot; the cast throws for any other owner type.
        currentTurnRobot = (RBRobot)startedTurn.owner;

        // Each handler is removed before being added, so a robot that starts several turns keeps
        // one subscription per event.
        currentTurnRobot.OnDeltaMoneyChange -= OnCurrentRobotDeltaMoneyChange;
        currentTurnRobot.Controller.OnTurnTimeWarn -= HandleOnTurnTimeWarn;
        currentTurnRobot.Controller.OnTurnTimeEnded -= HandleOnTurnTimeEnded;
        currentTurnRobot.Controller.moveManager.OnCurrentMoveEnd -= HandleOnMoveCompleted;
        currentTurnRobot.OnDeltaMoneyChange += OnCurrentRobotDeltaMoneyChange;
        currentTurnRobot.Controller.OnTurnTimeWarn += HandleOnTurnTimeWarn;
        currentTurnRobot.Controller.OnTurnTimeEnded += HandleOnTurnTimeEnded;
        currentTurnRobot.Controller.moveManager.OnCurrentMoveEnd += HandleOnMoveCompleted;

        endTurnButton.SetEnabled(currentTurnRobot.Controller.CanUseCursor);

        // ChangeModel must run before the side-specific labels are filled, because it also
        // re-targets cards, energy wheel and end-turn button.
        ChangeModel(currentTurnRobot);
        moveManager = currentTurnRobot.Controller.moveManager;

        if (currentTurnRobot.isOnLeft) {
            // Online games show the robot's own name, and offline games show the controlling
            // user's name.
            if (PersistentMonoSingleton<Main>.Instance.isOnline) {
                p1UserName.text = currentTurnRobot.Name.ToUpper();  
            } else {
                p1UserName.text = currentTurnRobot.Controller.user.Name.ToUpper();  
            }
            p1UserMoney.text = currentTurnRobot.Money + "";
            p1TurnTag.SetRobotModel(currentTurnRobot);
            p1CrownImage.UpdateColor(currentTurnRobot.Controller.user);
        }
        else {
            if (PersistentMonoSingleton<Main>.Instance.isOnline) {
                p2UserName.text = currentTurnRobot.Name.ToUpper();  
            } else {
                p2UserName.text = currentTurnRobot.Controller.user.Name.ToUpper();  
            }
            p2UserMoney.text = currentTurnRobot.Money + "";
            p2TurnTag.SetRobotModel(currentTurnRobot);
            p2CrownImage.UpdateColor(currentTurnRobot.Controller.user);
        }

        // Only the acting robot's side shows its turn tag and dock; the other side's are hidden.
        p1TurnTag.gameObject.SetActive(currentTurnRobot.isOnLeft);
        p2TurnTag.gameObject.SetActive(!currentTurnRobot.isOnLeft);

        p1Dock.gameObject.SetActive(currentTurnRobot.isOnLeft);
        p2Dock.gameObject.SetActive(!currentTurnRobot.isOnLeft);

        // Only a human-controlled turn listens for move rebuilds, because that is what marks the
        // end-turn button ready. For an AI turn the listener is removed.
        if (!currentTurnRobot.Controller.IsAI) {
            moveManager.OnRebuildMoves -= OnRebuildMoves;
            moveManager.OnRebuildMoves += OnRebuildMoves;
        }
        else {
            moveManager.OnRebuildMoves -= OnRebuildMoves;
        }

        energyWheel.addListeners();
        endTurnButton.SetReady (false);
    }

    private void HandleOnTurnEnd(CardGameTurn endedTurn)
    {
        // Energy still left in the wheel at turn end triggers an explosion effect just in front of
        // the wheel before the wheel is reset to zero.
        if (energyWheel.EnergyFillRenderer.currentEnergy > 0) {
            GameObject fx = Instantiate(MonoSingleton<RAssetDatabase>.Instance.battleObjectDatabase.explosionFX);
            fx.transform.position = Vector3X.AddZ(energyWheel.transform.position, -2.5f);
        }

        energyWheel.SetEnergy(0);

        energyWheel.removeListeners();

        // These unsubscriptions rely on currentTurnRobot having been set by HandleOnTurnStart for
        // the same turn.
        currentTurnRobot.OnDeltaMoneyChange -= OnCurrentRobotDeltaMoneyChange;
        currentTurnRobot.Controller.OnTurnTimeWarn -= HandleOnTurnTimeWarn;
        currentTurnRobot.Controller.OnTurnTimeEnded -= HandleOnTurnTimeEnded;
        currentTurnRobot.Controller.moveManager.OnCurrentMoveEnd -= HandleOnMoveCompleted;
    }

    private void HandleOnTurnTimeWarn()
    {
        endTurnButton.SetWarning(true);
    }

    private void HandleOnTurnTimeEnded()
    {
        // The end-turn button is asked to end the turn with true when the controller reports that
        // the turn time has run out.
        endTurnButton.EndTurn(true);
    }

    /// <summary>
    /// Refreshes the acting side's money label and floats the change above it.
    /// </summary>
    private void OnCurrentRobotDeltaMoneyChange(int deltaMoney)
    {
        Vector3 position;
        if (currentTurnRobot.isOnLeft) {
            p1UserMoney.text = currentTurnRobot.Money + "";
            position = p1UserMoney.transform.position;
        }
        else {
            p2UserMoney.text = currentTurnRobot.Money + "";
            position = p2UserMoney.transform.position;
        }
			
        FloatNumber floatNumber = BattleEffectDatabase.InstantiateFloatNumber(position);
        floatNumber.Init(deltaMoney);
    }

    public void HandleOnMoveCompleted(RBMove currentMove)
    {
        // Only chained moves, with a position above 0, pay out. Position 2, for example, adds 2 *
        // 200 = 400 chain cash and displays "X3".
        if (currentMove.chainPosition > 0) {
            Vector3 position = Vector3.zero + Vector3.up;

            FloatNumber floatNumber = BattleEffectDatabase.InstantiateFloatNumber(position);

            int chainCash = currentMove.chainPosition * 200;

            floatNumber.SetMessage(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_chain_message").ToUpper() + " X" + (currentMove.chainPosition + 1), 2.5f);

            currentMove.player.model.AddChainCash(chainCash);
        }
    }

    private void OnRebuildMoves(RBMove[] moves)
    {
        // The button is marked ready only when ending the turn is the sole valid move left.
        if (moveManager.validMoves.Length == 1 && moveManager.ContainsMove<RBEndTurnMove>()) {
            endTurnButton.SetReady(true);
        }
        else {
            endTurnButton.SetReady(false);
        }
    }

    // IModelView Implementation ---------
    protected override void SubscribeToGameModel()
    {
        gameModel.StateMachine.OnStateChanged += HandleOnBattleStateChanged;
        // The handler is called once straight away with no previous state, so the dock's position
        // matches the state that is already active.
        HandleOnBattleStateChanged(null, gameModel.StateMachine.currentState.GetType());
        base.SubscribeToGameModel();
    }

    protected override void UnsubscribeFromGameModel()
    {
        gameModel.StateMachine.OnStateChanged -= HandleOnBattleStateChanged;
        base.UnsubscribeFromGameModel();
    }

    protected virtual void HandleOnBattleStateChanged(Type lastStateType, Type newStateType)
    {
        if (newStateType.IsTypeOf<RBPlayState>()) {
            transform.position = transform.position.SetY(initPosY);
        }
        else if (newStateType.IsTypeOf<RBAttackState>()) {
            // During the attack state the dock is parked at Y = -1000, far below the view.
            transform.position = transform.position.SetY(-1000);
        }
    }

    public override void ChangeModel(RBRobot model)
    {
        // Keeps the base view and all three sub-views pointed at the same robot.
        base.ChangeModel(model);
        cards.ChangeModel(model);
        energyWheel.ChangeModel(model);
        endTurnButton.ChangeModel(model);
    }

    public override void ChangeGameController(RBController gameController)
    {
        base.ChangeGameController(gameController);
        cards.ChangeGameController(gameController);
        energyWheel.ChangeGameController(gameController);
        endTurnButton.ChangeGameController(gameController);
    }

    public void Show() {
        animator.Play("DockIn");
    }

    public void Hide() {
        // The robot's energy is cleared immediately, while the DockOut animation starts 0.5 s
        // later in HideCoroutine.
        model.Energy = 0;
        StartCoroutine(HideCoroutine());
    }

    public IEnumerator HideCoroutine() {
        yield return new WaitForSeconds(0.5f);
        animator.Play("DockOut");
    }
}
