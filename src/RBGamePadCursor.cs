/*
 * Owns the battle gamepad cursor. It spawns the cursor view from the asset database, builds a
 * state machine of card-play states, and passes each frame's update to the current state only
 * while active. Activation needs two things: the current robot's controller must be able to use
 * the cursor, and the input manager must be in gamepad mode. UpdateActiveState enters card
 * selection when both hold and the inactive state otherwise. States share the interactable list,
 * the held interactable and the combo list through this object, and they report results through
 * its events.
 */
using System;
using System.Collections.Generic;
using CardGame;
using UnityEngine;

public class RBGamePadCursor
{
    public event Action OnUpdate;

    public event Action<RBActionCard> OnCardSelected;
    public event Action<RBActionCard> OnCardSelectedForCombo;
    public event Action OnCardCancelled;
    public event Action OnStartAttack;

    public RBScene scene { get; private set; }
    public RBRobot currentRobot { get; private set; }

    public StateMachineRBGamePadCursor stateMachine { get; private set; }

    public RBGamePadCursorView gamepadCursorView { get; private set; }

    /// <summary>
    /// Read by the play states, which cast it to their own card view type and get null on a
    /// mismatch.
    /// </summary>
    public ICursorInteractable heldInteractable;

    bool isActive;

    public List<ICursorInteractable> interactableList = new List<ICursorInteractable>();
    public List<RBCardView> comboCardViewList = new List<RBCardView>();

    public RBGamePadCursor(RBScene scene)
    {
        this.scene = scene;

        var rbObjectDatabase = MonoSingleton<RAssetDatabase>.Instance.battleObjectDatabase;
        gamepadCursorView = GameObject.Instantiate(rbObjectDatabase.gamePadCursor).GetComponent<RBGamePadCursorView>();
        gamepadCursorView.Init(true);

        CreateStateMachine();

        // SetActive(false) hides the view and enters the inactive state. The current input mode is
        // then applied. The handler is removed before it is added, so it is never registered
        // twice.
        SetActive(false);

        gamepadCursorView.SetActive(false);

        HandleOnInputMethodChange(PersistentMonoSingleton<UIInputManager>.Instance.currentInputMode);

        PersistentMonoSingleton<UIInputManager>.Instance.OnInputMethodChange -= HandleOnInputMethodChange;
        PersistentMonoSingleton<UIInputManager>.Instance.OnInputMethodChange += HandleOnInputMethodChange;
    }

    /// <summary>
    /// Detaches from the input manager singleton, which would otherwise keep calling this handler;
    /// the null check covers a manager that is already gone.
    /// </summary>
    public void Die()
    {
        if (PersistentMonoSingleton<UIInputManager>.Instance != null)
        {
            PersistentMonoSingleton<UIInputManager>.Instance.OnInputMethodChange -= HandleOnInputMethodChange;
        }
    }

    private void CreateStateMachine()
    {
        // Starts in the inactive state; later ChangeState calls name these states by their class
        // names as strings.
        stateMachine = new StateMachineRBGamePadCursor(this, new RBGamePadCursorInactiveState());

        stateMachine.AddState(new RBGamePadAttackCursorState());
        stateMachine.AddState(new RBSelectCardCursorState());
        stateMachine.AddState(new RBComboCardCursorState());

        stateMachine.AddState(new RBUpgradeAttackCursorState());
        stateMachine.AddState(new RBUpgradeDefenceCursorState());
        stateMachine.AddState(new RBUpgradeEitherCursorState());

        stateMachine.AddState(new RBHackCursorState());
        stateMachine.AddState(new RBGlitchCursorState());
        stateMachine.AddState(new RBSwapCursorState());
        stateMachine.AddState(new RBLockCursorState());

        stateMachine.AddState(new RBUberHackCursorState());
        stateMachine.AddState(new RBUberGlitchCursorState());
        stateMachine.AddState(new RBUberSwapCursorState());
        stateMachine.AddState(new RBUberLockCursorState());

        stateMachine.AddState(new RBEnergyCursorState());
        stateMachine.AddState(new RBDamageCursorState());

        stateMachine.AddState(new RBCashCursorState());
        stateMachine.AddState(new RBBoostCursorState());
    }

    public void ChangeRobot(RBRobot robot)
    {
        // The same robot returns early, so its handler and the current state are left alone.
        if (robot == currentRobot)
        {
            return;
        }

        if (currentRobot != null)
        {
            // Detaches from the old robot's move manager so its rebuilds no longer raise OnUpdate.
            currentRobot.Controller.moveManager.OnRebuildMoves -= HandleOnRebuildMoves;
        }

        currentRobot = robot;

        // A robot whose controller cannot use the cursor turns the cursor off and gets no rebuild
        // handler.
        if (currentRobot.Controller.CanUseCursor)
        {
            SetActive(true);

            currentRobot.Controller.moveManager.OnRebuildMoves -= HandleOnRebuildMoves;
            currentRobot.Controller.moveManager.OnRebuildMoves += HandleOnRebuildMoves;
        }
        else
        {
            SetActive(false);
        }
    }

    public void SetActive(bool isActive)
    {
        this.isActive = isActive;

        gamepadCursorView.SetActive(isActive);
        // The dock follows the same flag as the cursor view.
        scene.view.view.dock.SetDockActive(isActive);

        UpdateActiveState();
    }

    private void UpdateActiveState()
    {
        if (isActive && PersistentMonoSingleton<UIInputManager>.Instance.IsGamepadInputMode)
        {
            stateMachine.ChangeState("RBSelectCardCursorState");
        }
        else
        {
            stateMachine.ChangeState("RBGamePadCursorInactiveState");
        }
    }

    /// <summary>
    /// The rebuilt moves are not passed on; subscribers only learn that the moves changed.
    /// </summary>
    private void HandleOnRebuildMoves(RBMove[] modes)
    {
        if (OnUpdate != null)
        {
            OnUpdate();
        }
    }

    public void Update(float deltaTime)
    {
        if (!isActive)
        {
            return;
        }

        stateMachine.Update(deltaTime);
    }

    /// <summary>
    /// Resets each listed interactable's outline to Normal before emptying the list, so the
    /// previous state's highlights do not remain. Every entry is expected to implement
    /// IContainsOutline.
    /// </summary>
    public void ClearInteractableList()
    {
        foreach (var interactable in interactableList)
        {
            var containsOutline = interactable as IContainsOutline;
            containsOutline.OutlineRenderer.SetOutline(OutlinePresetName.Normal);
        }

        interactableList.Clear();
    }

    public void DispatchOnCardSelected(RBActionCard actionCard)
    {
        // Events are raised only when they have subscribers; each dispatch method below follows
        // the same pattern.
        if (OnCardSelected != null)
        {
            OnCardSelected(actionCard);
        }
    }

    public void DispatchOnCardSelectedForCombo(RBActionCard actionCard)
    {
        if (OnCardSelectedForCombo != null)
        {
            OnCardSelectedForCombo(actionCard);
        }
    }

    public void DispatchOnCardCancelled()
    {
        if (OnCardCancelled != null)
        {
            OnCardCancelled();
        }
    }

    public void DispatchOnStartAttack()
    {
        if (OnStartAttack != null)
        {
            OnStartAttack();
        }
    }

    private void HandleOnInputMethodChange(InputMode inputMode)
    {
        // The combo tag is hidden when leaving gamepad mode or in video capture mode; switching to
        // gamepad does not show it here.
        if (inputMode != InputMode.Gamepad || GameConfig.isVideoCaptureMode)
        {
            scene.view.view.dock.SetComboTagActive(false, false);
        }

        UpdateActiveState();
    }
}
