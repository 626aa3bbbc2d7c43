/// <summary>
/// On entry, calls the inherited EndCurrentTurn and does nothing else.
/// </summary>
public class RMEndTurnState : RMState {

    public RMEndTurnState() {}

    public override void Enter() {
        base.Enter();

        EndCurrentTurn();
    }
}
