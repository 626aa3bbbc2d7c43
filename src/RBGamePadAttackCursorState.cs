/// <summary>
/// Hides the current robot's arrow on Enter and subscribes to its move manager's OnCurrentMoveEnd.
/// When any current move ends, the cursor returns to RBSelectCardCursorState. Exit unsubscribes,
/// and removing the handler before adding it keeps it registered only once.
/// </summary>
public class RBGamePadAttackCursorState : StateRBGamePadCursor
{
    RBRobotSlotView robotSlotView;

    public RBGamePadAttackCursorState()
    {

    }

    public override void Enter()
    {
        base.Enter();

        robotSlotView = context.scene.view.view.battlefield.RetrieveRobotSlotViewByRobotModel(context.currentRobot);
        robotSlotView.arrowView.SetArrowActive(false);

        context.currentRobot.Controller.moveManager.OnCurrentMoveEnd -= HandleOnCurrentMoveEnd;
        context.currentRobot.Controller.moveManager.OnCurrentMoveEnd += HandleOnCurrentMoveEnd;
    }

    void HandleOnCurrentMoveEnd(RBMove move)
    {
        context.stateMachine.ChangeState("RBSelectCardCursorState");
    }

    public override void Exit()
    {
        base.Exit();

        context.currentRobot.Controller.moveManager.OnCurrentMoveEnd -= HandleOnCurrentMoveEnd;
    }
}
