using System;
using System.Reflection;
using CustomUI;
using InControl;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The TitleMenu scene for TitleMenuTests, built as the scene and its prefabs hold it, and the
/// inputs the stand-in never gives (a pad's press, an animation clip's end).
/// </summary>
static class TitleMenuTestScene
{
	const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

	/// <summary>
	/// Main once its init is complete (the engine made and begun), so its Update runs the game loop
	/// each frame; a new process, so no corrupt load is pending.
	/// </summary>
	public static Main StartMain()
	{
		Main main = TestWorld.StartBehindLicenceCheck();
		GameSaveManager.LastLoadWasSaveCorrupt = false;
		main.engine = main.gameObject.AddComponent<UnityXEngine>();
		main.engine.selfActuating = false;
		main.engine.Init();
		main.engine.Begin();
		main.hasBeenInit = true;
		return main;
	}

	/// <summary>
	/// The scene's objects, then the title game state entering it: the scene is present (its load
	/// would swap in the title asset database from Resources, which holds no asset here), and OnLoad
	/// finds its controller and starts it, as a finished load does. Main's network manager is made
	/// after that Enter, whose network listeners would start the platform, and so its licence check,
	/// which would end the frames before the press-A screen.
	/// </summary>
	public static RTModel Open(Main main)
	{
		BattlePanelDatabase panels = TestWorld.CreateAssetDatabase().battlePanelDatabase;
		panels.okPopUpUIViewPrefab = CreateOkPopUp();
		GameObject fade = EngineLoop.CreatePrefab("MessageFade");
		panels.messageFadeUIPrefab = fade.AddComponent<RBMessageFadeUIView>();
		panels.messageFadeUIPrefab.title = fade.AddComponent<Text>();
		new GameObject("EventSystem").AddComponent<EventSystem>();
		GameObject camera = new GameObject("UICamera");
		camera.AddComponent<Camera>();
		camera.AddComponent<UICamera>();
		Child(camera, "ScreenFade").AddComponent<ScreenFade>();

		RTScene scene = new GameObject("RTScene").AddComponent<RTScene>();
		scene.view = scene.gameObject.AddComponent<RTView>();
		scene.view.titleMenuSceneView = CreateTitleMenuSceneView();
		GameObject pressA = Child(scene.gameObject, "PressA");
		pressA.AddComponent<CanvasGroup>();
		scene.view.pressAUiView = pressA.AddComponent<CanvasGroupFader>();
		scene.view.pressAUiView.Duration = 0.5f;

		RTitleMenuState state = main.game.TitleMenuState;
		state.loadScene = false;
		main.game.StateMachine.ChangeState("RTitleMenuState");
		state.OnLoad();
		Assert.Same(scene, state.scene);
		NetworkManager network = new GameObject("NetworkManager").AddComponent<NetworkManager>();
		typeof(Main).GetProperty("networkManager").SetValue(main, network);
		TestWorld.RunUntil(() => scene.model.stateMachine.currentState is RTPressAState);
		return scene.model;
	}

	/// <summary>The boot with a sound save, through to the title menu.</summary>
	public static RTModel ToTitleMenu(Main main)
	{
		RTModel title = Open(main);
		PressA(title);
		TestWorld.RunUntil(() => title.stateMachine.currentState is RTTitleMenuState);
		return title;
	}

	/// <summary>
	/// What the press-A screen's Update does when a pad's A is released (the stand-in's pads never
	/// press): the pressing device signs user 0 in, then that user's save loads.
	/// </summary>
	public static void PressA(RTModel title)
	{
		Assert.True(PersistentMonoSingleton<UserManager>.Instance.TryLogInUserFromInput(InputManager.ActiveDevice, 0));
		typeof(RTPressAState).GetMethod("LoadUserData", Private).Invoke(title.stateMachine.currentState, null);
	}

	/// <summary>
	/// The OK button, then the end of the Outro clip that AnimationHandler2 reports (the stand-in's
	/// animator has no clips, so it never ends by itself).
	/// </summary>
	public static void PressOk(OKPopUpUIView popUp)
	{
		popUp.okButton.onButtonClick();
		((Action<string>)typeof(AnimationHandler2).GetField("OnAnimationEnd", Private).GetValue(popUp.animationHandler))("Outro");
	}

	/// <summary>What the platform's user manager raises on a profile switch (the default one never does).</summary>
	public static void SwitchUser()
	{
		object platformUsers = typeof(UserManager).GetField("userManager", Private).GetValue(PersistentMonoSingleton<UserManager>.Instance);
		((Action<UserInformation>)platformUsers.GetType().GetField("OnCurrentUserChanged", Private).GetValue(platformUsers))(default(UserInformation));
	}

	/// <summary>The options menu prefab of the title asset database, and the shared yes/no pop-up.</summary>
	public static void CreateOptionsMenu()
	{
		GameObject go = EngineLoop.CreatePrefab("OptionsMenu");
		go.AddComponent<Animator>();
		OptionsMenuUIView options = go.AddComponent<OptionsMenuUIView>();
		options.animatorHandler = go.AddComponent<AnimationHandler2>();
		options.optionsTitle = Child(go, "Title").AddComponent<Text>();
		options.pauseHelp = Child(go, "PauseHelp").AddComponent<Text>();
		options.selectButton = Child(go, "Select");
		TextButton(Child(options.selectButton, "Label"));
		options.muteMusicButton = ToggleButton(go, "Music");
		options.muteSFXButton = ToggleButton(go, "SFX");
		options.popUpHelpButton = ToggleButton(go, "PopUpHelp");
		options.fastLoadButton = ToggleButton(go, "FastLoad");
		options.difficultyButton = ToggleButton(go, "Difficulty");
		options.backButton = ToggleButton(go, "Back");
		GameObject database = new GameObject("RTAssetDatabase");
		TitleUIMenuDatabase menus = database.AddComponent<TitleUIMenuDatabase>();
		menus.optionsMenuUIPrefab = options;
		database.AddComponent<RTAssetDatabase>().titleUIMenuDatabase = menus;

		GameObject yesNo = EngineLoop.CreatePrefab("YesNoPopUp");
		YesNoPopUpUIView popUp = yesNo.AddComponent<YesNoPopUpUIView>();
		popUp.messageLabel = yesNo.AddComponent<TextMeshProUGUI>();
		popUp.yesButton = TextButton(Child(yesNo, "Yes"));
		popUp.noButton = TextButton(Child(yesNo, "No"));
		MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase.yesNoPopUpUIViewPrefab = popUp;
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.SetParent(parent.transform);
		return child;
	}

	static UIButton TextButton(GameObject go)
	{
		go.AddComponent<TextMeshProUGUI>();
		go.AddComponent<UiTextButton>();
		return go.AddComponent<UIButton>();
	}

	static UIButton ToggleButton(GameObject parent, string name)
	{
		GameObject go = Child(parent, name);
		go.AddComponent<Button>();
		GameObject icon = Child(go, "Icon");
		icon.AddComponent<Image>();
		icon.AddComponent<ToggleIcon>();
		return go.AddComponent<UIButton>();
	}

	/// <summary>The title menu view with a child object for each of its buttons and labels.</summary>
	static TitleMenuSceneView CreateTitleMenuSceneView()
	{
		GameObject go = new GameObject("TitleMenuSceneView");
		go.SetActive(false);
		go.AddComponent<RectTransform>();
		go.AddComponent<Canvas>();
		go.AddComponent<CanvasGroup>();
		go.AddComponent<CanvasGroupFader>().Duration = 0.5f;
		TitleMenuSceneView view = go.AddComponent<TitleMenuSceneView>();
		foreach (FieldInfo field in typeof(TitleMenuSceneView).GetFields()) {
			if (!typeof(Component).IsAssignableFrom(field.FieldType))
				continue;
			GameObject child = Child(go, field.Name);
			if (typeof(UIButton).IsAssignableFrom(field.FieldType))
				child.AddComponent<Button>();
			field.SetValue(view, child.AddComponent(field.FieldType));
		}
		view.challengeFriendButton.selected = Child(view.challengeFriendButton.gameObject, "Selected");
		view.challengeFriendButton.numOnlineFriendsLabel = view.challengeFriendButton.selected.AddComponent<TextMeshProUGUI>();
		go.SetActive(true);
		return view;
	}

	static OKPopUpUIView CreateOkPopUp()
	{
		GameObject ok = EngineLoop.CreatePrefab("OKPopUp");
		OKPopUpUIView popUp = ok.AddComponent<OKPopUpUIView>();
		popUp.messageLabel = ok.AddComponent<TextMeshProUGUI>();
		ok.AddComponent<Animator>();
		popUp.animationHandler = ok.AddComponent<AnimationHandler2>();
		popUp.okButton = TextButton(Child(ok, "OKButton"));
		return popUp;
	}
}
