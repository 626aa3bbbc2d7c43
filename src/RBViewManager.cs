/*
 * Forwards Init, Loop and DrawGUI to the standard view and then the debug view. A model change
 * reaches every receiver on this object and its children through BroadcastMessage. A controller
 * change goes first to the standard view directly and is then broadcast.
 */
using UnityEngine;

public class RBViewManager : MonoBehaviour
{
    public RBStandardView view;
    public RBDebugView debugView;

    public void Init()
    {
        view.Init();
        debugView.Init();
    }

    public void Loop()
    {
        view.Loop();
        debugView.Loop();
    }

    public void DrawGUI()
    {
        view.DrawGUI();
        debugView.DrawGUI();
    }

    public void ChangeModel(RBModel model)
    {
        gameObject.BroadcastMessage("ChangeGameModel", model, SendMessageOptions.DontRequireReceiver);
    }

    public void ChangeController(RBController controller)
    {
        view.ChangeGameController(controller);

        gameObject.BroadcastMessage("ChangeGameController", controller, SendMessageOptions.DontRequireReceiver);
    }
}
