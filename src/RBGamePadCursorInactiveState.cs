/// <summary>
/// Clears the context's interactable list on entry, leaving the cursor with no targets.
/// </summary>
public class RBGamePadCursorInactiveState : StateRBGamePadCursor
{
    public RBGamePadCursorInactiveState()
    {

    }

    public override void Enter()
    {
        base.Enter();

        context.ClearInteractableList();
    }
}
