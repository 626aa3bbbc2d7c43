/*
 * Game state for the splash scene. OnLoad finds, initializes and begins the RSScene while none is
 * assigned, and Update steps the scene only after it has loaded.
 */
using UnityEngine;

public class RSplashState : RGameState
{
	public RSScene scene;

	public override string sceneName
	{
		get
		{
			return GameStateId.Splash;
		}
	}

	public override void OnLoad()
	{
		if (!(scene != null))
		{
			scene = ObjectX.FindObjectOfType<RSScene>();
			if (scene == null)
			{
				Debug.LogError(DebugX.LogString(scene));
			}
			scene.Init(this);
			scene.Begin();
			base.OnLoad();
		}
	}

	public override void Update(float deltaTime)
	{
		if (sceneLoaded)
		{
			scene.Loop(deltaTime);
		}
		base.Update(deltaTime);
	}
}
