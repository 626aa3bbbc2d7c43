using System.Linq;
using CustomUI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;

/// <summary>Job 26: a tournament's cut scene, with the CutScene scene's objects as the scene holds them.</summary>
public class CutSceneTests
{
	[Fact]
	public void ATournamentsCutSceneEndsByItselfThenTheMapLoads()
	{
		Main main = MapWorld.Start(1);
		BattleExtrasTests.CreateLoadingScreen();
		GameObject camera = new GameObject("MainCamera");
		camera.AddComponent<Camera>();
		camera.AddComponent<ScreenFade>();
		camera.AddComponent<UICamera>();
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
		VideoPlayer player = scene.cutSceneMenu.videoPlayer = video.AddComponent<VideoPlayer>();
		scene.cutSceneMenu.videoClips = Enumerable.Range(0, 3).Select(i => new VideoClip { frameCount = 90 }).ToArray();
		go.SetActive(true);

		// The scene is there, and the state's load of it finds it: tournament 1's clip.
		RCutSceneState state = (RCutSceneState)main.game.StateMachine.GetState("RCutSceneState");
		state.loadScene = false;
		main.game.StateMachine.ChangeState("RCutSceneState");
		state.OnLoad();
		Assert.Same(scene.cutSceneMenu.videoClips[1], player.clip);
		Assert.True(skip.activeSelf);

		// Fade in, the clip to its last frame, fade out; then the loading screen and the map's load.
		TestWorld.RunUntil(() => main.game.StateMachine.currentState is RLoadingState, 600);
		Assert.Equal(89, player.frame);
		Assert.False(skip.activeSelf);
		Assert.NotNull(Object.FindObjectOfType<RLoadingUIView>());
	}
}
