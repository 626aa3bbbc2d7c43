/*
 * Builds the map grid from the scene's game grid model. It creates a controller, instantiates the
 * grid view prefab from the asset database, gives controller and view the same model, links the
 * view to the controller, and initialises the view last.
 */
using UnityEngine;

public class RMGrid
{
	public RMGridModel model { get; private set; }
    public RMGridView view { get; private set; }
    public RMGridController controller { get; private set; }

	public RMGrid(RMScene scene)
	{
		model = scene.game.gridModel;

		controller = new RMGridController(scene, model);

		GameObject viewPrefab = MonoSingleton<RMAssetDatabase>.Instance.mapViewDatabase.gridView;
		GameObject viewGo = Object.Instantiate(viewPrefab);
		view = viewGo.GetComponent<RMGridView>();

		this.controller.ChangeModel(model);
		this.view.ChangeModel(model);
		this.view.ChangeController(this.controller);

		view.InitGrid(scene);
	}
}
