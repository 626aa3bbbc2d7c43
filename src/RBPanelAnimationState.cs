/// <summary>
/// Base for the mod states: Enter hides the cursor and dock and briefly shakes the camera, and Exit
/// brings the cursor and dock back.
/// </summary>
public abstract class RBPanelAnimationState : RBState
{
    public override void Enter()
    {
        context.scene.controller.cursor.SetActive(false);
        context.scene.view.view.dock.SetDockActive(false);
        context.scene.view.view.ShakeCamera(0.1f, 0.2f);
        
        base.Enter();
    }

    public override void Exit()
    {
        context.scene.controller.cursor.SetActive(true);
        context.scene.view.view.dock.SetDockActive(true);
        
        base.Exit();
    }
}
