/*
 * Sets up a map tutorial: the constructor caches the scene, player robot and grid model and gives
 * the first two AI robots fixed two-point patrol routes. Kill and Loop are empty hooks for
 * subclasses.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class MapTuto
{
	protected RMScene scene;
	protected RMRobot robot;
	protected RMGridModel grid;
	protected RMRobot sentry1;
	protected RMRobot sentry2;


	public MapTuto(RMScene scene, RMRobot robot)
	{
		this.scene = scene;
		this.robot = robot;

		this.grid = scene.model.grid.model;

		// Indexes 0 and 1 need at least two AI robots, and the casts below need each sentry to use
		// a tutorial user controller.
		this.sentry1 = scene.model.aiRobotList [0];
		this.sentry2 = scene.model.aiRobotList [1];

		RMRobotTutorialUserController sentry1Controller = (RMRobotTutorialUserController)sentry1.controller.unitController;
		RMRobotTutorialUserController sentry2Controller = (RMRobotTutorialUserController)sentry2.controller.unitController;

		sentry1Controller.SetWaypointList (new List<AxCoord> (new AxCoord[]
		{
			new AxCoord (1, -6),
			new AxCoord (0, -6)
		}));

		sentry2Controller.SetWaypointList (new List<AxCoord> (new AxCoord[]
		{
			new AxCoord (6, -6),
			new AxCoord (7, -6)
		}));
	}

	public virtual void Kill()
	{
		
	}

	public virtual void Loop(float deltaTime)
	{
		
	}
}
