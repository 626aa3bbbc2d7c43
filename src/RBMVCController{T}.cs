/// <summary>
/// Controller base holding a game model; swapping it unsubscribes from the old model and subscribes
/// to any new non-null one through overridable hooks.
/// </summary>
public class RBMVCController<T> : MVCControllerBase<T> {
	public RBModel gameModel;

	public override void Init() {
		base.Init();
	}

	public virtual void ChangeGameModel(RBModel _model) {
		if (gameModel != null) {
			UnsubscribeFromGameModel();
		}

		gameModel = _model;

		if (gameModel != null) {
			SubscribeToGameModel();
		}
	}

	protected virtual void SubscribeToGameModel() { }

	protected virtual void UnsubscribeFromGameModel() { }
}
