/*
 * Gates startup on a beta check. Entering the state creates a BetaChecker on a new GameObject,
 * starts its check and listens for the result. Success destroys the checker and moves on to the
 * trial check. Failure shows a localized OK pop-up whose button quits the application, so a failed
 * check never leaves this state.
 */
using UnityEngine;

public class RTCheckIsBetaState : RTState
{
    OKPopUpUIView okPopUpUIVIew;
    BetaChecker betaChecker;

    public RTCheckIsBetaState()
    {

    }

    // The state machine automatically calls this upon entering the state.
    public override void Enter()
    {
        base.Enter();

        // The checker gets its own GameObject, and OnSuccess and OnFail destroy it once a result
        // arrives.
        betaChecker = new GameObject("BetaChecker").AddComponent<BetaChecker>();
        betaChecker.Check();
        betaChecker.OnSuccess += OnSuccess;
        betaChecker.OnFail += OnFail;
   }

    // The state machine automatically calls this upon exiting the state.
    public override void Exit()
    {
        betaChecker.OnSuccess -= OnSuccess;
        betaChecker.OnFail -= OnFail;
        base.Exit();
    }

    void OnSuccess()
    {
        Object.Destroy(betaChecker.gameObject);
        context.stateMachine.ChangeState("RTCheckIsTrialState");
    }

    /// <summary>
    /// The flag picks the localized key to show: rb_beta_online for a connection error and
    /// rb_beta_timeout for anything else.
    /// </summary>
    void OnFail(bool isConnectionError)
    {
        if (isConnectionError)
        {
            ShowWarningPopUp(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_beta_online"));
        }
        else
        {
            ShowWarningPopUp(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_beta_timeout"));
        }

        Object.Destroy(betaChecker.gameObject);
    }

    void ShowWarningPopUp(string message)
    {
        // The pop-up uses the battle panel's OK prefab, and both its button label and its message
        // are upper-cased before display.
        okPopUpUIVIew = GameObject.Instantiate(MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase.okPopUpUIViewPrefab).GetComponent<OKPopUpUIView>();
        okPopUpUIVIew.Init(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_ok").ToUpper());
        okPopUpUIVIew.Show(message.ToUpper(), HandleOnPopUpOK);
    }

    void HandleOnPopUpOK()
    {
        Application.Quit();       
    }
}
