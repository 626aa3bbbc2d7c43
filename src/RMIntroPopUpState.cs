/// <summary>
/// Shows the tutorial message in message with pause disabled, waits for the message box's end
/// event, and then moves to RMArenaIntroState. The handler is removed both on that event and on
/// Exit, so a leftover subscription cannot fire later.
/// </summary>
public class RMIntroPopUpState : RMState {

    public string message;

    public RMIntroPopUpState() {}

    public override void Enter() {
        context.scene.view.sceneUIView.SetPauseActive(false);

        ShowIntroPopUp();
        base.Enter();
    }

    public override void Exit() {
        context.scene.view.tutorialPopUpView.mainMessageBox.onMessageEnd -= HandleOnIntroPopUpEnd;
        base.Exit();
    }

    void ShowIntroPopUp() {
        context.scene.view.tutorialPopUpView.ShowMessage(message);
        context.scene.view.tutorialPopUpView.mainMessageBox.onMessageEnd += HandleOnIntroPopUpEnd;
    }

    void HandleOnIntroPopUpEnd() {
        context.scene.view.tutorialPopUpView.mainMessageBox.onMessageEnd -= HandleOnIntroPopUpEnd;
        context.stateMachine.ChangeState("RMArenaIntroState");
    }
}
