/*
 * Runs the two-player robot selection screen: it sets up both robot panels, the settings summary
 * and the back button, then decides when to leave. Each panel reports changes through
 * OnReadyStateChanged. This view plays its Outro and then raises OnReady once player one is ready
 * and player two is ready or remote controlled. Clicking back plays the Outro and then raises
 * OnBack. With fewer than two gamepads both panels share one controller, and player two's panel is
 * selectable only while player one is ready.
 */
using UnityEngine;
using UnityEngine.UI;

public class MultiplayerSelectRobotUIView : SlideUIMenu
{
	public Text title;
	public Text timeLabel;
	public GameObject timeTag;

	public MultiplayerSelectRobotUI_RobotUIView p1Panel;
	public MultiplayerSelectRobotUI_RobotUIView p2Panel;
	public MultiplayerSelectRobotUI_SettingsUIView settings;
	public UIPadButton backButton;

	public event System.Action OnBack;
	public event System.Action OnReady;

    /// <summary>
    /// Set only when fewer than two gamepads are present; player two then picks with the same
    /// controller after player one confirms.
    /// </summary>
    private bool bothPanelsUsingSameController;

    public void Init(MPModeOption modeOption, bool isOnline)
	{
		title.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_multiplayer").ToUpper();
		backButton.GetComponentInChildren<UiTextButton>().SetText(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_back").ToUpper());
		backButton.SetInputController(new InputController(InputIndex.P1));

		// Because this is true, both panels get canOtherRobotBeSame = true, so neither skips the
		// robot the other shows, and player two's index starts at 0.
		bool usingTwoControllers = true;
		p1Panel.Init(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_player_one"), usingTwoControllers);
		p2Panel.Init(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_player_two"), usingTwoControllers);
		p1Panel.OnReadyStateChanged += HandleOnReadyStateChanged;
		p2Panel.OnReadyStateChanged += HandleOnReadyStateChanged;

		p1Panel.SetIndex(0);
		p2Panel.SetIndex(usingTwoControllers ? 0 : 1);
		p1Panel.SetOtherRobotView(p2Panel);
		p2Panel.SetOtherRobotView(p1Panel);

		if (PersistentMonoSingleton<UIInputManager>.Instance.NumGamePads >= 2)
		{
            p1Panel.SetCanSelect(true);
            p2Panel.SetCanSelect(true);
            // Puts player two into the PressA state when no second user is signed in, so that
            // player must press start to join.
            p2Panel.SetNeedsSecondUser();
            p1Panel.SetInputController(new InputController(InputIndex.P1));
			p2Panel.SetInputController(new InputController(InputIndex.P2));
		}
		else
		{
            bothPanelsUsingSameController = true;
            p1Panel.SetCanSelect(true);
            p2Panel.SetCanSelect(false);
        }

        if (isOnline)
        {
            p2Panel.SetRemoteControlled();
        }

        timeTag.SetActive(isOnline);
		settings.Init();
		settings.UpdateModeOption(modeOption);

		backButton.OnClick += HandleOnBackClick;

		MonoSingleton<AudioManager>.Instance.PlaySFX
		(
			MonoSingleton<GeneralAudioDatabase>.Instance.SlideIn,
			MonoSingleton<GeneralAudioDatabase>.Instance.SlideInLevel,
			false
		);
	}

	public void ForceReady()
	{
		// A locked robot cannot be confirmed, so player one is first moved to index 0 of the
		// two-player list.
		if (p1Panel.IsCurrentRobotLocked)
		{
			p1Panel.SelectFirstUnlockedRobot();
		}

		p1Panel.DisableButtons();

		// Player two's state is not checked here; the screen leaves as if both were ready.
		BothPlayersAreReady();
	}

	private void HandleOnBackClick()
	{
		Outro(() =>
		{
			OnBack?.Invoke();
		});
	}

	private void HandleOnReadyStateChanged(bool isReady) //gets triggered from both panels
	{
		// A remote-controlled second panel counts as ready without its own confirmation.
		if (p1Panel.IsReady && (p2Panel.IsReady || p2Panel.IsRemoteControlled))
		{
			BothPlayersAreReady();
		}
		else if (p1Panel.IsReady == true)
		{
			backButton.gameObject.SetActive(false);

            // With one shared controller, player two's panel opens only after player one confirms
            // and is hidden again when player one backs out.
            if(bothPanelsUsingSameController)
            {
                p2Panel.SetCanSelect(true);
            }
		}
		else
		{
			backButton.gameObject.SetActive(true);

            if (bothPanelsUsingSameController)
            {
                p2Panel.SetCanSelect(false);
            }
        }
	}

	private void BothPlayersAreReady()
	{
		Outro(() =>
		{
			OnReady?.Invoke();
		});
	}
}
