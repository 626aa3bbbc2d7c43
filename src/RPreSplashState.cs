/*
 * Game state for the pre-splash scene. Entering it clears the disconnect flag, adds network
 * listeners and loads. OnLoad finds, initializes and begins the RPScene only while no scene is
 * assigned.
 */
using UnityEngine;

public class RPreSplashState : RGameState
{
	public RPScene scene;

	public override string sceneName
	{
		get
		{
			return GameStateId.PreSplash;
		}
	}

	public override void Enter()
	{
		ResetHasDisconnected();
		AddNetworkManagerListeners();
		OnLoad();
	}

	public override void OnLoad()
	{
		if (!(scene != null))
		{
			scene = ObjectX.FindObjectOfType<RPScene>();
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
