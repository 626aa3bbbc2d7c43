/// <summary>
/// Binds one RBModel as both the controller's own model and its game model.
/// </summary>
public class RBMVCController : RBMVCController<RBModel> {
	public override void ChangeGameModel(RBModel _model) {
		ChangeModel(_model);
		base.ChangeGameModel(_model);
	}
}
