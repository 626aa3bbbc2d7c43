/*
 * Assembles one robot on the map. It instantiates the character's map prefab as the view, then
 * builds a model from the user, view transform, grid and stored hex coordinate. The model and
 * controller are wired into the view, and the view is initialised before the controller.
 */
using UnityEngine;

public class RMRobot
{
    public RMRobotModel model { get; private set; }
    public RMRobotView view { get; private set; }
    public RMRobotController controller { get; private set; }

	public RMRobot(RMScene scene, RUser user, RMGrid grid)
	{
		// init view
		view = ObjectX.Instantiate(user.Robot.Character.mapPrefab).GetComponent<RMRobotView>();

		model = new RMRobotModel(user, view.transform, grid, user.Robot.mapHexCoord);

		controller = new RMRobotController(scene, grid, user, model);

		this.controller.ChangeModel(model);
		this.view.ChangeModel(model);
		this.view.ChangeController(this.controller);

		view.Init(scene);

		this.controller.init();
	}
}
