/*
 * Runs the options menu and guards one setting. Changing difficulty while on Deadly first asks for
 * confirmation in a yes/no pop-up, with the menu hidden meanwhile. Any other level toggles at
 * once. Closing the menu returns to the title menu.
 */
using UnityEngine;

public class RTOptionsState : RTState
{
    OptionsMenuUIView optionsMenuUIView;
    YesNoPopUpUIView yesNoPopUpUIView;

    public RTOptionsState()
    {

    }

    // The state machine automatically calls this upon entering the state.
    public override void Enter()
    {
        base.Enter();
        optionsMenuUIView = UIMenu.IntantiateUIMenu<OptionsMenuUIView>(MonoSingleton<RTAssetDatabase>.Instance.titleUIMenuDatabase.optionsMenuUIPrefab);
        optionsMenuUIView.Show();
        optionsMenuUIView.OnEnd += HandleOnOptionsMenuEnd;
        optionsMenuUIView.difficultyButton.OnClick += HandleOnDifficultyButtonClick;
    }

    // The state machine automatically calls this upon exiting the state.
    public override void Exit()
    {
        // Exit repeats the cleanup done in HandleOnOptionsMenuEnd for a state change that does not
        // go through the menu's own end event.
        if (optionsMenuUIView != null)
        {
            optionsMenuUIView.OnEnd -= HandleOnOptionsMenuEnd;
            optionsMenuUIView.difficultyButton.OnClick -= HandleOnDifficultyButtonClick;
            Object.Destroy(optionsMenuUIView.gameObject);
        }

        base.Exit();
    }

    void HandleOnOptionsMenuEnd()
    {
        optionsMenuUIView.OnEnd -= HandleOnOptionsMenuEnd;
        optionsMenuUIView.difficultyButton.OnClick -= HandleOnDifficultyButtonClick;
        Object.Destroy(optionsMenuUIView.gameObject);
        context.stateMachine.ChangeState("RTTitleMenuState");
    }

    void HandleOnDifficultyButtonClick()
    {
        if(PersistentMonoSingleton<Main>.Instance.GetDifficultyLevel() == Main.DifficultyLevel.Deadly)
        {
            string message = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_warning_end_deadly_mode").ToUpper();

            // The menu object is deactivated and its input disabled, so only the pop-up can be
            // used until one of its buttons restores both.
            optionsMenuUIView.gameObject.SetActive(false);
            optionsMenuUIView.SetMenuActive(false);

            yesNoPopUpUIView = GameObject.Instantiate(MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase.yesNoPopUpUIViewPrefab);
            yesNoPopUpUIView.Init();
            yesNoPopUpUIView.Show(message, OnEndDeadlyModeYesButtonClick, OnEndDeadlyModeNoButtonClick);
        }
        else
        {
            optionsMenuUIView.ToggleDifficultyLevel();
        }
    }

    /// <summary>
    /// Yes restores the menu before toggling, so the level leaves Deadly only after confirmation.
    /// </summary>
    void OnEndDeadlyModeYesButtonClick()
    {
        Object.Destroy(yesNoPopUpUIView.gameObject);
        optionsMenuUIView.gameObject.SetActive(true);
        optionsMenuUIView.SetMenuActive(true);

        optionsMenuUIView.ToggleDifficultyLevel();
    }

    /// <summary>
    /// No restores the menu and leaves the difficulty unchanged.
    /// </summary>
    void OnEndDeadlyModeNoButtonClick()
    {
        optionsMenuUIView.gameObject.SetActive(true);
        optionsMenuUIView.SetMenuActive(true);
        Object.Destroy(yesNoPopUpUIView.gameObject);
    }


}
