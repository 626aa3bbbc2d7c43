/*
 * Checks the platform's trial status on entry. A trial whose trial is no longer valid is stopped
 * with a localized pop-up whose OK button quits the application. Every other case, including any
 * non-trial build, goes straight to the save-corruption check.
 */
using UnityEngine;

public class RTCheckIsTrialState : RTState
{
    OKPopUpUIView okPopUpUIVIew;

    public RTCheckIsTrialState()
    {

    }

    // The state machine automatically calls this upon entering the state.
    public override void Enter()
    {
        base.Enter();

        if(PersistentMonoSingleton<PlatformManager>.Instance.GetIsTrial() && !PersistentMonoSingleton<PlatformManager>.Instance.GetIsTrialValid())
        {
            ShowWarningPopUp(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_trial_invalid"));
        }
        else
        {
            context.stateMachine.ChangeState("RTCheckGameSaveCorruptionState");
        }   
    }

    // The state machine automatically calls this upon exiting the state.
    public override void Exit()
    {
        base.Exit();
    }

    void ShowWarningPopUp(string message)
    {
        // The pop-up uses the battle panel's OK prefab, and its label and message are upper-cased
        // before display.
        okPopUpUIVIew = GameObject.Instantiate(MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase.okPopUpUIViewPrefab).GetComponent<OKPopUpUIView>();
        okPopUpUIVIew.Init(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_ok").ToUpper());
        okPopUpUIVIew.Show(message.ToUpper(), HandleOnPopUpOK);
    }

    void HandleOnPopUpOK()
    {
        Application.Quit();       
    }
}
