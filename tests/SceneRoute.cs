using UnityEngine;
using Xunit;

/// <summary>
/// The game's own route into a scene (Game.LoadScene, the loading state and scene, the scene's game state, the
/// SceneLoader and the scene's asset database from Resources), with the engine given its scenes and Resources
/// assets as a built player holds them. Main stands as the program has it once its start is done, behind the
/// licence check: its engine begun, its database loader holding the shared asset database and the character
/// manager, the scene loader and the UI camera with its screen fade, all under Main and so kept across scene loads.
/// </summary>
static class SceneRoute
{
	public static Main StartMain()
	{
		Main main = TitleMenuTestScene.StartMain();
		GameObject loader = TestWorld.Child(main.gameObject, "DatabaseLoader");
		main.databaseLoader = loader.AddComponent<DatabaseLoader>();
		TestWorld.CreateAssetDatabase().transform.SetParent(loader.transform);
		TestWorld.CreateCharacterManager().transform.SetParent(loader.transform);
		TestWorld.Child(main.gameObject, "SceneLoader").AddComponent<SceneLoader>();
		GameObject camera = TestWorld.Child(main.gameObject, "UICamera");
		camera.AddComponent<Camera>();
		camera.AddComponent<UICamera>();
		TestWorld.Child(camera, "ScreenFade").AddComponent<ScreenFade>();
		BattleExtrasTests.CreateLoadingScreen();
		EngineLoop.RegisterScene(GameStateId.Loading, () =>
		{
			RLoadingScene scene = new GameObject("Loading").AddComponent<RLoadingScene>();
			scene.loadingUIView = Object.Instantiate(MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase.loadingMenuUIView);
		});
		return main;
	}

	/// <summary>
	/// Game.LoadScene, then frames until the game has left its state and the scene's game state has loaded it, so a
	/// scene loaded again waits for its new copy.
	/// </summary>
	public static T Load<T>(Main main, string sceneName) where T : RGameState
	{
		bool left = false;
		System.Action<System.Type, System.Type> onChange = (last, next) => left = true;
		main.game.StateMachine.OnStateChanged += onChange;
		main.game.LoadScene(sceneName);
		TestWorld.RunUntil(() => left && main.game.StateMachine.currentState is T && ((T)main.game.StateMachine.currentState).sceneLoaded);
		main.game.StateMachine.OnStateChanged -= onChange;
		Assert.Equal(sceneName, Application.loadedLevelName);
		return (T)main.game.StateMachine.currentState;
	}
}
