/*
 * Adds game-wide model and controller slots on top of each view's own model. Each change
 * unsubscribes from the old object before subscribing to the new one, and passing null only
 * unsubscribes. The non-generic view uses the battle model as its own model too, setting it
 * through ChangeModel before the game-model hooks run.
 */
using UnityEngine;

public class RBMVCView : RBMVCView<RBModel>
{
    public override void ChangeGameModel(RBModel _gameModel)
    {
        ChangeModel(_gameModel);
        base.ChangeGameModel(_gameModel);
    }
}

public class RBMVCView<M> : MVCViewBase<M, RBController>
{
    public RBModel gameModel;
    public RBController gameController;

    public virtual void DrawGUI()
    {

    }

    public virtual void ChangeGameModel(RBModel _gameModel)
    {
        if (gameModel != null)
            UnsubscribeFromGameModel();
        gameModel = _gameModel;
        if (gameModel != null)
            SubscribeToGameModel();
    }

    protected virtual void SubscribeToGameModel()
    {

    }

    protected virtual void UnsubscribeFromGameModel()
    {

    }

    public virtual void ChangeGameController(RBController _controller)
    {
        if (gameController != null)
            UnsubscribeFromGameController();
        gameController = _controller;
        if (gameController != null)
            SubscribeToGameController();
    }

    protected virtual void SubscribeToGameController()
    {

    }

    protected virtual void UnsubscribeFromGameController()
    {

    }
}
