/// <summary>
/// Confirmation state for ending a turn. On entry it hides the cursor and shows a yes/no pop-up
/// whose localized, uppercased text carries the current turn robot's energy. Both answers hide the
/// pop-up and switch back to RBPlayState. Yes also ends the turn through the dock's end-turn
/// button, and Exit hides the pop-up again and restores the cursor.
/// </summary>
public class RBEndTurnWarningState : RBState
{
    public override void Enter()
    {
        context.scene.controller.cursor.SetActive(false);
        
        string text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_warning_turn_energy");
        // The #energy placeholder in the localized text is replaced with the energy of the robot
        // whose turn it is.
        text = text.Replace("#energy", context.CurrentTurnRobot.Energy.ToString());
        text = MonoSingleton<LocalizedTextDatabase>.Instance.ToUpper(text);
        
        string okText = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_ok");
        string cancelText = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_cancel");
        context.scene.view.view.uiPanels.yesNoPopUpView.Init(okText, cancelText);
        
        context.scene.view.view.uiPanels.yesNoPopUpView.Show(text, HandleOnYesButtonClick, OnNoButtonClick);

        base.Enter();
    }

    public override void Exit()
    {
        context.scene.view.view.uiPanels.yesNoPopUpView.Hide();
        context.scene.controller.cursor.SetActive(true);

        base.Exit();
    }

    private void HandleOnYesButtonClick()
    {
        context.scene.view.view.uiPanels.yesNoPopUpView.Hide();
        
        // The switch to RBPlayState is requested before EndTurn(false) is called.
        context.StateMachine.ChangeState("RBPlayState");
        
        context.scene.view.view.dock.endTurnButton.EndTurn(false);
    }

    private void OnNoButtonClick()
    {
        context.scene.view.view.uiPanels.yesNoPopUpView.Hide();
        context.StateMachine.ChangeState("RBPlayState");
    }
}
