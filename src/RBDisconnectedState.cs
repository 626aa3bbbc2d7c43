/// <summary>
/// State whose Enter hides the battle cursor, then runs the base Enter.
/// </summary>
public class RBDisconnectedState : RBState
{
    public override void Enter()
    {
        context.scene.controller.cursor.SetActive(false);

        base.Enter();
    }
}
