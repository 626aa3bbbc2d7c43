/*
 * Runs the multiplayer mode selection screen in two phases. Init shows the connecting indicator
 * with the presets hidden; Connect swaps the two and starts tracking changes of input method. The
 * rank and total-star displays appear only when online or when the local testing flag is set.
 * Choosing a preset or pressing back removes both listeners, plays Outro, then raises
 * OnGameModeSelected or OnBack. DoDestroy detaches the input-method handler that Connect attached.
 */
using System;
using UnityEngine;
using CustomUI;

public class SelectMultiplayerGameModeUIView : SlideUIMenu
{
    public event Action<MPModeOption> OnGameModeSelected;
    public event Action OnBack;

    public UnityEngine.UI.Text title;
    public SelectMultiplayerGameModeUI_Rank rankUI;
    public SelectMultiplayerGameModeUI_Presets presets;
    public UILabelAndImageHolder totalNumStarHolder;
    public GameObject connecting;
    public CustomUI.UIButton backButton;
    public UIPadButton backMessage;
    public CustomUI.UIButton SelectButton;
    
    public void Init()
    {
        title.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_select_a_mode").ToUpper();
        // The presets are set up and wired while still hidden, so they are ready when Connect
        // reveals them.
        presets.Init();

        if (PersistentMonoSingleton<Main>.Instance.isOnline || GameConfig.testingOnlineRankFeaturesUsingLocal)
        {
            rankUI.gameObject.SetActive(true);
            rankUI.Init(PersistentMonoSingleton<RankManager>.Instance.Stars);

            totalNumStarHolder.gameObject.SetActive(true);
            totalNumStarHolder.UpdateLabel(PersistentMonoSingleton<RankManager>.Instance.TotalStars.ToString());
        }
        else
        {
            rankUI.gameObject.SetActive(false);
            totalNumStarHolder.gameObject.SetActive(false);
        }

        connecting.SetActive(true);
        presets.gameObject.SetActive(false);
        backButton.GetComponentInChildren<UiTextButton>().SetText(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_back").ToUpper());
        SelectButton.GetComponentInChildren<UiTextButton>().SetText(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_select").ToUpper());

        AddListeners();

        MonoSingleton<AudioManager>.Instance.PlaySFX(MonoSingleton<GeneralAudioDatabase>.Instance.SlideIn, MonoSingleton<GeneralAudioDatabase>.Instance.SlideInLevel, false);
    }

    protected override void DoDestroy()
    {
        // The null check allows for the input manager being gone at teardown.
        if (PersistentMonoSingleton<UIInputManager>.Instance != null)
        {
            PersistentMonoSingleton<UIInputManager>.Instance.OnInputMethodChange -= HandleOnInputMethodChange;
        }
    }

    private void HandleOnPresetSelected(MPModeOption optionSet)
    {
        RemoveListeners();
        Outro(() =>
        {
            if (OnGameModeSelected != null)
            {
                OnGameModeSelected(optionSet);
            }
        });
    }

    public void Connect()
    {
        connecting.SetActive(false);
        presets.gameObject.SetActive(true);
        // Applies the current input mode at once, so the select button and the initial selection
        // are right before any change event arrives.
        HandleOnInputMethodChange(PersistentMonoSingleton<UIInputManager>.Instance.currentInputMode);

        // Removing before adding keeps a single subscription if Connect is called more than once.
        PersistentMonoSingleton<UIInputManager>.Instance.OnInputMethodChange -= HandleOnInputMethodChange;
        PersistentMonoSingleton<UIInputManager>.Instance.OnInputMethodChange += HandleOnInputMethodChange;
    }

    private void AddListeners()
    {
        // Uses the same remove-then-add pattern, so calling Init again does not double the
        // handlers.
        presets.OnPresetSelected -= HandleOnPresetSelected;
        backButton.OnClick -= HandleOnBackClick;

        presets.OnPresetSelected += HandleOnPresetSelected;
        backButton.OnClick += HandleOnBackClick;
    }

    private void RemoveListeners()
    {
        presets.OnPresetSelected -= HandleOnPresetSelected;
        backButton.OnClick -= HandleOnBackClick;
    }

    private void HandleOnBackClick()
    {
        RemoveListeners();
        Outro(() =>
        {
            if (OnBack != null)
            {
                OnBack();
            }
        });
    }

    private void HandleOnInputMethodChange(InputMode inputMethod)
    {
        presets.HandleOnInputModeChange(inputMethod);
        // The first preset button is the initial selection whichever input mode is active.
        SetInitialSelectedUIElement(presets.bestOfThreeModeButton.gameObject);

        // The select button is shown only for gamepad input.
        SelectButton.gameObject.SetActive(inputMethod == InputMode.Gamepad);
    }
}
