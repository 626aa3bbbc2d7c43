/// <summary>
/// Shows the localized turn-ends overlay for a skipped turn. When the overlay ends, it hides the
/// overlay, ends the current robot's turn through its controller and the inherited helper, and goes
/// straight to RMStartTurnState.
/// </summary>
public class RMMissTurnState : RMState {

    public RMMissTurnState() {}

    public override void Enter() {
        string message = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_turnEnds");
        context.scene.view.turnOverlayMenuUIView.ShowMessage(message);
        context.scene.view.turnOverlayMenuUIView.OnEnd += OnTurnOverlayEnd;

        base.Enter();
    }

    public override void Exit() {
        context.scene.view.turnOverlayMenuUIView.OnEnd -= OnTurnOverlayEnd;
        base.Exit();
    }

    void OnTurnOverlayEnd() {
        context.scene.view.turnOverlayMenuUIView.OnEnd -= OnTurnOverlayEnd;
        context.scene.view.turnOverlayMenuUIView.Hide();
        context.scene.model.CurrentTurnRobot.controller.EndTurn();

        EndCurrentTurn();
        context.stateMachine.ChangeState("RMStartTurnState");
    }
}
