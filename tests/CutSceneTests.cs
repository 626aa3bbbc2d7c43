using System.Linq;
using CustomUI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;

/// <summary>
/// Job 26: a tournament's cut scene through the CutScene scene's own loading route, with the scene's objects as the
/// scene holds them: its main camera with the screen fade, and its controller with the video and the skip button.
/// </summary>
public class CutSceneTests
{
	[Fact]
	public void ATournamentsCutSceneEndsByItselfOrIsSkippedThenTheMapLoads()
	{
		Main main = SceneRoute.StartMain();
		VideoClip[] clips = Enumerable.Range(0, 3).Select(i => new VideoClip { frameCount = 90 }).ToArray();
		EngineLoop.RegisterScene(GameStateId.CutScene, () =>
		{
			GameObject camera = new GameObject("MainCamera");
			camera.tag = "MainCamera";
			camera.AddComponent<Camera>();
			camera.AddComponent<ScreenFade>();
			GameObject go = new GameObject("CutScene");
			go.SetActive(false);
			RPCutScene scene = go.AddComponent<RPCutScene>();
			GameObject skip = TestWorld.Child(go, "Skip");
			skip.AddComponent<Button>();
			skip.AddComponent<TextMeshProUGUI>();
			skip.AddComponent<UiTextButton>();
			scene.skipButton = skip.AddComponent<UIButton>();
			GameObject video = TestWorld.Child(go, "Video");
			video.AddComponent<AudioSource>();
			scene.cutSceneMenu = video.AddComponent<RCutScene>();
			scene.cutSceneMenu.videoPlayer = video.AddComponent<VideoPlayer>();
			scene.cutSceneMenu.videoClips = clips;
			go.SetActive(true);
		});

		// Tournament 1, as the tournament menu and RTState.LoadMap set it up: its clip, to its last frame between
		// the fades; then the loading screen and the Map scene.
		RCutSceneState state = CutScene(main, 1);
		Assert.Same(clips[1], state.scene.cutSceneMenu.videoPlayer.clip);
		Assert.True(state.scene.skipButton.gameObject.activeSelf);
		VideoPlayer player = state.scene.cutSceneMenu.videoPlayer;
		TestWorld.RunUntil(() => main.game.StateMachine.currentState is RLoadingState, 600);
		Assert.Equal(89, player.frame);
		Assert.NotNull(Object.FindObjectOfType<RLoadingUIView>());
		TestWorld.RunUntil(() => main.game.StateMachine.currentState is RMapState && ((RMapState)main.game.StateMachine.currentState).sceneLoaded);
		Assert.Equal(GameStateId.Map, Application.loadedLevelName);

		// Tournament 2's cut scene, skipped while its clip plays: the Map scene's load follows at once.
		state = CutScene(main, 2);
		Assert.Same(clips[2], state.scene.cutSceneMenu.videoPlayer.clip);
		TestWorld.RunUntil(() => state.scene.cutSceneMenu.videoPlayer.frame > 10);
		state.scene.skipButton.onButtonClick();
		Assert.False(state.scene.skipButton.gameObject.activeSelf);
		TestWorld.RunUntil(() => main.game.StateMachine.currentState is RMapState && ((RMapState)main.game.StateMachine.currentState).sceneLoaded);
		Assert.True(state.scene.cutSceneMenu.videoPlayer.frame < 89);
	}

	/// <summary>A tournament's grid and user made as RTState.LoadMap makes them, and the cut scene loaded where it leads.</summary>
	static RCutSceneState CutScene(Main main, int tournament)
	{
		MapScene.SetUpTournament(main, tournament, CharacterId.Franklin);
		return SceneRoute.Load<RCutSceneState>(main, GameStateId.CutScene);
	}
}
