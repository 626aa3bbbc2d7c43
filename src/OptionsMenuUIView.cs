/*
 * Runs an options panel whose buttons change music and effects levels, pop-up help, fast loading
 * and difficulty, and write a short status line into pauseHelp. Each change goes to
 * GameSaveManager, AudioManager or Main. Show reads the saved settings, caches each button's
 * ToggleIcon, paints the icons, wires the button events, runs the inherited Intro and starts
 * following UIInputManager's input mode. Close reverses the wiring and runs Outro. Hovering or
 * gamepad selection writes a localized "LABEL: STATE" line into pauseHelp, and leaving a button
 * clears it.
 */
using CustomUI;
using UnityEngine;
using UnityEngine.UI;

public class OptionsMenuUIView : SlideUIMenu
{
    public Text optionsTitle;
    public Text pauseHelp;
    public UIButton muteMusicButton;
    public UIButton muteSFXButton;
    public UIButton popUpHelpButton;
    public UIButton backButton;
    public UIButton fastLoadButton;
    public UIButton difficultyButton;
    public GameObject selectButton;

    /// <summary>
    /// Filled on every Show from each button's children; the icon setters read these fields, so
    /// they depend on Show having run first.
    /// </summary>
    private ToggleIcon muteMusicToggle;
    private ToggleIcon muteSfxToggle;
    private ToggleIcon popUpHelpToggle;
    private ToggleIcon fastLoadToggle;
    private ToggleIcon difficultyToggle;

    //=========================================================
    //	Public Methods
    //=========================================================
    public void Show()
    {
        // Texts are fetched and upper-cased each time Show runs, so they follow the current
        // language when the panel opens.
        optionsTitle.text = LocalizedTextDatabase.Instance.Get("rb_options").ToUpper();
        selectButton.GetComponentInChildren<UiTextButton>().SetText(LocalizedTextDatabase.Instance.Get("rb_select").ToUpper());
        // Read once here to paint the icons; the click handlers re-read the saved flags instead of
        // keeping them.
        bool isPopUpHelpEnabled = GameSaveManager.RetrieveBoolValue(GameSaveDataId.isPopUpHelpEnabled);
        bool isFastLoadEnabled = GameSaveManager.RetrieveBoolValue(GameSaveDataId.isFastLoadEnabled);

        muteMusicToggle = muteMusicButton.GetComponentInChildren<ToggleIcon>();
        muteSfxToggle = muteSFXButton.GetComponentInChildren<ToggleIcon>();
        popUpHelpToggle = popUpHelpButton.GetComponentInChildren<ToggleIcon>();
        fastLoadToggle = fastLoadButton.GetComponentInChildren<ToggleIcon>();
        difficultyToggle = difficultyButton.GetComponentInChildren<ToggleIcon>();

        SetMuteButtonsIcons();
        SetPopUpHelpButtonIcons(isPopUpHelpEnabled);
        SetFastLoadButtonIcons(isFastLoadEnabled);
        // The difficulty icon reads as on for every level except Deadly, taken from Main rather
        // than from saved data.
        difficultyToggle.SetToggle(Main.Instance.GetDifficultyLevel() != Main.DifficultyLevel.Deadly);

        AddListeners();
        Intro();
        SetInitialSelectedUIElement(fastLoadButton.gameObject);
        // Applies the current mode once by hand, because the subscription below only covers later
        // changes.
        HandleOnInputMethodChange(UIInputManager.Instance.currentInputMode);
        // Removing before adding keeps a single subscription when Show runs twice without a Close;
        // removing a handler that is not attached does nothing.
        UIInputManager.Instance.OnInputMethodChange -= HandleOnInputMethodChange;
        UIInputManager.Instance.OnInputMethodChange += HandleOnInputMethodChange;
    }

    //=========================================================
    //	Private Methods
    //=========================================================
    void Update()
    {
        // Escape or the controller's Action2 button acts as the back button; the OR chain skips
        // the controller check once Escape is seen.
        bool isButtonPressed = false;
        isButtonPressed = isButtonPressed || Input.GetKeyDown(KeyCode.Escape);
        isButtonPressed = isButtonPressed || UIInputManager.Instance.inputController.GetButtonDown(InputController.ButtonName.Action2);

        if (isButtonPressed)
        {
            HandleOnBackButtonClick();
        }
    }

    /// <summary>
    /// Shared OnMouseOut handler for every button, also used to blank the line when input leaves
    /// gamepad mode.
    /// </summary>
    private void HandleOnButtonMouseOut()
    {
        pauseHelp.text = string.Empty;
    }

    /// <summary>
    /// Raises the saved music level by one per click and wraps past 10: level 10 returns 11, which
    /// is stored as 0 with muteMusic set, and the next click gives 1 and unmutes.
    /// </summary>
    private void OnMuteMusicButtonClick()
    {
        // The value returned by IncrementIntValue is taken as the new stored level.
        int musicLevel = GameSaveManager.IncrementIntValue(GameSaveDataId.musicLevel, 1);
        if (musicLevel > 10)
        {
            GameSaveManager.StoreIntValue(GameSaveDataId.musicLevel, 0);
            AudioManager.Instance.muteMusic = true;
        }
        else
        {
            AudioManager.Instance.muteMusic = false;
        }

        // Repaints the icons and rewrites the help line at once, so a pointer still resting on the
        // button sees the new level.
        SetMuteButtonsIcons();
        HandleOnMuteMusicButtonSelect();
    }

    /// <summary>
    /// Same cycle as the music button, on sfxLevel and the muteSFX flag.
    /// </summary>
    private void OnMuteSFXButtonClick()
    {
        int sfxLevel = GameSaveManager.IncrementIntValue(GameSaveDataId.sfxLevel, 1);

        if (sfxLevel > 10)
        {
            GameSaveManager.StoreIntValue(GameSaveDataId.sfxLevel, 0);
            AudioManager.Instance.muteSFX = true;
        }
        else
        {
            AudioManager.Instance.muteSFX = false;
        }

        SetMuteButtonsIcons();
        HandleOnMuteSFXButtonSelect();
    }

    private void HandleOnPopUpHelpButtonClick()
    {
        // Flips the saved flag and stores it before repainting, so the select handler below reads
        // the new value.
        bool isPopUpHelpEnabled = !GameSaveManager.RetrieveBoolValue(GameSaveDataId.isPopUpHelpEnabled);
        GameSaveManager.StoreBoolValue(GameSaveDataId.isPopUpHelpEnabled, isPopUpHelpEnabled);
        SetPopUpHelpButtonIcons(isPopUpHelpEnabled);

        HandleOnPopUpHelpButtonSelect();
    }

    private void HandleOnFastLoadButtonClick()
    {
        bool isFastLoadEnabled = !GameSaveManager.RetrieveBoolValue(GameSaveDataId.isFastLoadEnabled);
        GameSaveManager.StoreBoolValue(GameSaveDataId.isFastLoadEnabled, isFastLoadEnabled);
        SetFastLoadButtonIcons(isFastLoadEnabled);

        HandleOnFastLoadButtonSelect();
    }

    /// <summary>
    /// Switches Main to its next difficulty, repaints the icon from the new level, refocuses the
    /// difficulty button in the EventSystem and rewrites the help line.
    /// </summary>
    public void ToggleDifficultyLevel()
    {
        Main.Instance.ToggleDifficultyLevel();
        difficultyToggle.SetToggle(Main.Instance.GetDifficultyLevel() != Main.DifficultyLevel.Deadly);
        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(difficultyButton.gameObject);

        HandleOnDifficultyButtonSelect();
    }

    private void HandleOnBackButtonClick()
    {
        Close();
    }

    private void HandleOnBackButtonSelect()
    {
        pauseHelp.text = LocalizedTextDatabase.Instance.Get("rb_back").ToUpper();
    }

    private void HandleOnPopUpHelpButtonSelect()
    {
        // In Mouse mode the line is blanked, in line with this button being active only for
        // gamepad input.
        if (UIInputManager.Instance.currentInputMode == InputMode.Mouse)
        {
            pauseHelp.text = string.Empty;

            return;
        }

        bool isPopUpHelpEnabled = GameSaveManager.RetrieveBoolValue(GameSaveDataId.isPopUpHelpEnabled);
        string toggleText = LocalizedTextDatabase.Instance.Get(isPopUpHelpEnabled ? "rb_enabled" : "rb_disabled");

        pauseHelp.text = LocalizedTextDatabase.Instance.Get("rb_popup_help").ToUpper() + ": " + toggleText.ToUpper();
    }

    private void HandleOnFastLoadButtonSelect()
    {
        bool isFastLoadEnabled = GameSaveManager.RetrieveBoolValue(GameSaveDataId.isFastLoadEnabled);
        string toggleText = LocalizedTextDatabase.Instance.Get(isFastLoadEnabled ? "rb_enabled" : "rb_disabled");

        pauseHelp.text = LocalizedTextDatabase.Instance.Get("rb_fast_load").ToUpper() + ": " + toggleText.ToUpper();
    }

    /// <summary>
    /// The state part comes from Main's difficulty text, not from the enabled/disabled strings.
    /// </summary>
    private void HandleOnDifficultyButtonSelect()
    {
        pauseHelp.text = LocalizedTextDatabase.Instance.Get("rb_difficulty").ToUpper() +
                         ": " + Main.Instance.GetDifficultyLevelText().ToUpper();
    }

    private void SetPopUpHelpButtonIcons(bool isEnabled)
    {
        popUpHelpToggle.SetToggle(isEnabled);
    }

    private void SetFastLoadButtonIcons(bool isEnabled)
    {
        fastLoadToggle.SetToggle(isEnabled);
    }

    /// <summary>
    /// Shows the level as a percentage while music is unmuted, and the localized disabled text
    /// while muteMusic is set.
    /// </summary>
    private void HandleOnMuteMusicButtonSelect()
    {
        bool isEnabled = !AudioManager.Instance.muteMusic;
        // A stored level of 7 displays as "70%"; levels 1 to 10 span 10% to 100%.
        string musicLevel = GameSaveManager.RetrieveIntValue(GameSaveDataId.musicLevel) * 10 + "%";
        string toggleText = isEnabled ? musicLevel : LocalizedTextDatabase.Instance.Get("rb_disabled");

        pauseHelp.text = LocalizedTextDatabase.Instance.Get("rb_music").ToUpper() + ": " + toggleText.ToUpper();
    }

    private void HandleOnMuteSFXButtonSelect()
    {
        bool isEnabled = !AudioManager.Instance.muteSFX;
        string sfxLevel = GameSaveManager.RetrieveIntValue(GameSaveDataId.sfxLevel) * 10 + "%";
        string toggleText = isEnabled ? sfxLevel : LocalizedTextDatabase.Instance.Get("rb_disabled");

        pauseHelp.text = LocalizedTextDatabase.Instance.Get("rb_sfx").ToUpper() + ": " + toggleText.ToUpper();
    }

    /// <summary>
    /// Icons follow AudioManager's mute flags, not the stored levels.
    /// </summary>
    private void SetMuteButtonsIcons()
    {
        muteMusicToggle.SetToggle(!AudioManager.Instance.muteMusic);
        muteSfxToggle.SetToggle(!AudioManager.Instance.muteSFX);
    }

    /// <summary>
    /// Also reached from the back button and Update; drops button and input-mode subscriptions
    /// before Outro.
    /// </summary>
    public void Close()
    {
        RemoveListeners();

        // Unsubscribing is skipped when no UIInputManager instance exists.
        if (UIInputManager.Instance != null)
        {
            UIInputManager.Instance.OnInputMethodChange -= HandleOnInputMethodChange;
        }

        Outro();
    }

    /// <summary>
    /// OnClick runs an action, OnMouseOver and OnGamepadSelect share the handler that writes the
    /// help line, and OnMouseOut clears it.
    /// </summary>
    private void AddListeners()
    {
        // Clearing first stops a repeated Show from stacking handlers, which would run each action
        // more than once per click.
        RemoveListeners();

        muteMusicButton.OnClick += OnMuteMusicButtonClick;
        muteSFXButton.OnClick += OnMuteSFXButtonClick;
        popUpHelpButton.OnClick += HandleOnPopUpHelpButtonClick;
        fastLoadButton.OnClick += HandleOnFastLoadButtonClick;
        backButton.OnClick += HandleOnBackButtonClick;

        muteMusicButton.OnMouseOver += HandleOnMuteMusicButtonSelect;
        muteSFXButton.OnMouseOver += HandleOnMuteSFXButtonSelect;
        popUpHelpButton.OnMouseOver += HandleOnPopUpHelpButtonSelect;
        fastLoadButton.OnMouseOver += HandleOnFastLoadButtonSelect;
        difficultyButton.OnMouseOver += HandleOnDifficultyButtonSelect;
        backButton.OnMouseOver += HandleOnBackButtonSelect;

        muteMusicButton.OnMouseOut += HandleOnButtonMouseOut;
        muteSFXButton.OnMouseOut += HandleOnButtonMouseOut;
        popUpHelpButton.OnMouseOut += HandleOnButtonMouseOut;
        fastLoadButton.OnMouseOut += HandleOnButtonMouseOut;
        difficultyButton.OnMouseOut += HandleOnButtonMouseOut;
        backButton.OnMouseOut += HandleOnButtonMouseOut;

        muteMusicButton.OnGamepadSelect += HandleOnMuteMusicButtonSelect;
        muteSFXButton.OnGamepadSelect += HandleOnMuteSFXButtonSelect;
        popUpHelpButton.OnGamepadSelect += HandleOnPopUpHelpButtonSelect;
        fastLoadButton.OnGamepadSelect += HandleOnFastLoadButtonSelect;
        difficultyButton.OnGamepadSelect += HandleOnDifficultyButtonSelect;
        backButton.OnGamepadSelect += HandleOnBackButtonSelect;
    }

    /// <summary>
    /// Mirrors AddListeners handler for handler; anything added there but not removed here stays
    /// attached after Close.
    /// </summary>
    private void RemoveListeners()
    {
        muteMusicButton.OnClick -= OnMuteMusicButtonClick;
        muteSFXButton.OnClick -= OnMuteSFXButtonClick;
        popUpHelpButton.OnClick -= HandleOnPopUpHelpButtonClick;
        fastLoadButton.OnClick -= HandleOnFastLoadButtonClick;
        backButton.OnClick -= HandleOnBackButtonClick;

        muteMusicButton.OnMouseOver -= HandleOnMuteMusicButtonSelect;
        muteSFXButton.OnMouseOver -= HandleOnMuteSFXButtonSelect;
        popUpHelpButton.OnMouseOver -= HandleOnPopUpHelpButtonSelect;
        fastLoadButton.OnMouseOver -= HandleOnFastLoadButtonSelect;
        difficultyButton.OnMouseOver -= HandleOnDifficultyButtonSelect;
        backButton.OnMouseOver -= HandleOnBackButtonSelect;

        muteMusicButton.OnMouseOut -= HandleOnButtonMouseOut;
        muteSFXButton.OnMouseOut -= HandleOnButtonMouseOut;
        popUpHelpButton.OnMouseOut -= HandleOnButtonMouseOut;
        fastLoadButton.OnMouseOut -= HandleOnButtonMouseOut;
        difficultyButton.OnMouseOut -= HandleOnButtonMouseOut;
        backButton.OnMouseOut -= HandleOnButtonMouseOut;

        muteMusicButton.OnGamepadSelect -= HandleOnMuteMusicButtonSelect;
        muteSFXButton.OnGamepadSelect -= HandleOnMuteSFXButtonSelect;
        popUpHelpButton.OnGamepadSelect -= HandleOnPopUpHelpButtonSelect;
        fastLoadButton.OnGamepadSelect -= HandleOnFastLoadButtonSelect;
        difficultyButton.OnGamepadSelect -= HandleOnDifficultyButtonSelect;
        backButton.OnGamepadSelect -= HandleOnBackButtonSelect;
    }

    void HandleOnInputMethodChange(InputMode inputMode)
    {
        // The pop-up help button is usable only in Gamepad mode.
        popUpHelpButton.SetButtonActive(inputMode == InputMode.Gamepad);
        // The select prompt appears only with a gamepad and outside video capture mode.
        selectButton.SetActive(inputMode == InputMode.Gamepad && !GameConfig.isVideoCaptureMode);

        if (inputMode != InputMode.Gamepad)
        {
            HandleOnButtonMouseOut();
        }
    }
}
