/*
 * Waits on the title screen for a confirm press, logs in a user from that input device, loads that
 * user's save and fades out the prompt. Once the fade finishes it starts the platform play
 * session. It then goes to the beta check when GameConfig.isBeta is set, otherwise to the trial
 * check.
 */
using UnityEngine;
using InControl;

public class RTPressAState : RTState
{
    bool shouldProgress;

    public RTPressAState()
    {

    }

    // The state machine automatically calls this upon entering the state.
    public override void Enter()
    {
        base.Enter();

        context.scene.view.pressAUiView.gameObject.SetActive(true);
        context.scene.view.pressAUiView.SnapFadeIn();
        shouldProgress = false;
    }

    // The state machine automatically calls this upon exiting the state.
    public override void Exit()
    {
        PersistentMonoSingleton<UserManager>.Instance.OnCurrentUserChanged -= HandleOnCurrentUserChanged;
        GameSaveManager.OnLoaded -= HandleOnLoaded;
        base.Exit();
    }

    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);

        if (shouldProgress && context.scene.view.pressAUiView.FadeComplete)
        {
            ProgressToNextState();
        }
        else
        {
            // When InControl reports no active device, the first connected device stands in, so a
            // controller that has not been touched yet can still confirm.
            InputDevice activeDevice = InputManager.ActiveDevice;
            if (activeDevice == InputDevice.Null && InputManager.Devices.Count > 0)
            {
                activeDevice = InputManager.Devices[0];
            }

            if (activeDevice.Action1.WasReleased || UnityEngine.Input.GetMouseButtonDown(0))
            {
                // If the device cannot log in a user, the user switch dialog is shown and loading
                // waits for OnCurrentUserChanged; Exit removes both handlers.
                if(!PersistentMonoSingleton<UserManager>.Instance.TryLogInUserFromInput(activeDevice, 0))
                {
                    PersistentMonoSingleton<UserManager>.Instance.OnCurrentUserChanged += HandleOnCurrentUserChanged;
                    PersistentMonoSingleton<UserManager>.Instance.ShowSwitchUserDialog(activeDevice, 0);
                }
                else
                {
                    LoadUserData();
                }
            }
        }
    }

    void HandleOnCurrentUserChanged(UserInformation user)
    {
        LoadUserData();
    }

    void LoadUserData()
    {
        GameSaveManager.OnLoaded += HandleOnLoaded;
        GameSaveManager.LoadData();
    }

    /// <summary>
    /// Progress is deferred to Update until the prompt's fade completes, so the next state starts
    /// only after the fade-out.
    /// </summary>
    void HandleOnLoaded(LoadResult obj)
    {
        GameSaveManager.OnLoaded -= HandleOnLoaded;
        context.scene.view.pressAUiView.FadeOut();

        shouldProgress = true;
    }

    void ProgressToNextState()
    {
        PersistentMonoSingleton<PlatformManager>.Instance.UpdateGameProgressStat();
        PersistentMonoSingleton<PlatformManager>.Instance.StartPlaySession();


        bool isBeta = false;

        isBeta = GameConfig.isBeta;
        if(isBeta)
        {
            context.stateMachine.ChangeState("RTCheckIsBetaState");
        }
        else
        {
            context.stateMachine.ChangeState("RTCheckIsTrialState");
        }
    }
}
