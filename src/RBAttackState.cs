/*
 * Runs one attack as a battle state that owns its own nested state machine. Init builds that
 * machine with idle, intro and animation sub-states. Enter spawns the attack screen UI, speeds up
 * time, hides the arena and cursor, unlocks boost achievements and starts the intro. Update drives
 * the nested machine and treats a left mouse click as a skip while the skip button shows. Exit
 * restores normal time, destroys the UI, shows the arena again and signals the attack move's end.
 */
using UnityEngine;

public class RBAttackState : RBState
{
    /// <summary>
    /// Nested machine whose sub-states reach back to this state as their context, e.g. the intro
    /// reads attackDefinition and calls ChangeState on it.
    /// </summary>
    public StateMachine<RBAttackState> StateMachine { get; private set; }

    /// <summary>
    /// Must be set before Enter: Enter reads its attacker for achievements, and Exit calls its
    /// attack move's end dispatch.
    /// </summary>
    public AttackDefinition attackDefinition;
    private RBAttackScreenUIView attackScreenUI;

    public override void Init()
    {
        // Init has to run before Enter, because Enter calls StateMachine.ChangeState and Update
        // calls StateMachine.Update.
        StateMachine = new StateMachine<RBAttackState>(this, new RBAttackIdleState());
        StateMachine.AddState(new RBAttackIntroState());
        StateMachine.AddState(new RBAttackAnimationState());
        base.Init();
    }

    public override void Enter()
    {
        attackScreenUI = Object.Instantiate(MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase.attackScreenUIViewPrefab).GetComponent<RBAttackScreenUIView>();
        attackScreenUI.Init();
        attackScreenUI.skipButton.OnClick += HandleOnSkipButtonClick;
        // Attacks play at 1.2x speed. Skipping raises this to 1.8x, and Exit puts it back to 1.
        Time.timeScale = 1.2f;

        // Disable Arena
        context.scene.view.view.battlefield.arena.gameObject.SetActive(false);
        context.scene.controller.cursor.SetActive(false);
        context.scene.controller.cursor.gamePadCursor.stateMachine.ChangeState("RBGamePadAttackCursorState");

        // Achievements
        if (attackDefinition.attacker.BoostedAttackValue == Achievements.FullyLoaded.value)
        {
            // The boosted value is compared with FullyLoaded first and with TotalAnnihalation only
            // if that fails, so at most one of the two unlocks per attack.
            PersistentMonoSingleton<PlatformManager>.Instance.UnlockAchievement(Achievements.FullyLoaded, attackDefinition.attacker);
        }
        else if (attackDefinition.attacker.BoostedAttackValue == Achievements.TotalAnnihalation.value)
        {
            PersistentMonoSingleton<PlatformManager>.Instance.UnlockAchievement(Achievements.TotalAnnihalation, attackDefinition.attacker);
        }

        // The intro sub-state is entered only after the UI, cursor and arena are set up, since the
        // intro writes to the attack screen's title.
        StateMachine.ChangeState<RBAttackIntroState>();
        base.Enter();
    }

    public void HideAttackScreenSkipButton()
    {
        attackScreenUI.HideSkipButton();
    }

    private void HandleOnSkipButtonClick()
    {
        // A skip doesn't end the attack. It speeds up the remaining animation to 1.8x and hides
        // the skip button so it can't be pressed again.
        Time.timeScale = 1.8f;
        attackScreenUI.skipButton.SetButtonActive(false);
        attackScreenUI.skipButton.GetComponentInChildren<UiTextButton>().SetShouldShowButton(false);
    }

    public override void Update(float deltaTime)
    {
        StateMachine.Update(deltaTime);
        base.Update(deltaTime);

        // A mouse click counts as a skip only while the button reports both its own isActive flag
        // and Unity's isActiveAndEnabled; it then follows the same path as pressing the button.
        if (attackScreenUI.skipButton.isActive && attackScreenUI.skipButton.isActiveAndEnabled)
        {
            if (Input.GetMouseButtonDown(0))
            {
                HandleOnSkipButtonClick();
            }
        }
    }

    public override void Exit()
    {
        Time.timeScale = 1;
        // The handler is removed before the UI is destroyed so it doesn't stay attached to the
        // button's event.
        attackScreenUI.skipButton.OnClick -= HandleOnSkipButtonClick;
        Object.Destroy(attackScreenUI.gameObject);
        context.scene.view.view.battlefield.arena.gameObject.SetActive(true);

        // The attack move is told it has ended only after the attack screen is gone and the arena
        // is visible again.
        attackDefinition.attackMove.DispatchOnEnd();
        base.Exit();
    }
}
