/*
 * Runs a pause panel with audio, pop-up help and fast-load settings plus quit and resume buttons,
 * writing each setting change to GameSaveManager or AudioManager. A help line, pauseHelp, shows a
 * localized "LABEL: STATE" for the hovered or gamepad-selected button and is cleared when the
 * pointer leaves. Show reads saved settings, caches the ToggleIcons, paints them, wires the
 * buttons, runs Intro and follows input-mode changes. Close clears the line, unwires the buttons
 * and runs Outro. OnMenuActive turns the buttons on or off with the menu. OnDestroy drops the
 * input-mode subscription.
 */
using CustomUI;
using UnityEngine;
using UnityEngine.UI;

public class PauseMenuUIView : SlideUIMenu
{
    public Text pauseTitle;
    public Text arenaLabel;
    public Text pauseHelp;
    public UIButton muteMusicButton;
    public UIButton muteSFXButton;
    public UIButton popUpHelpButton;
    public UIButton quitButton;
    public UIButton resumeButton;
    public UIButton fastLoadButton;

    /// <summary>
    /// Filled on every Show; the icon setters use them and depend on Show having run first.
    /// </summary>
    private ToggleIcon muteMusicToggle;
    private ToggleIcon muteSfxToggle;
    private ToggleIcon popUpHelpToggle;
    private ToggleIcon fastLoadToggle;

    //=========================================================
    //	Public Methods
    //=========================================================
    public void Show(string pauseMessage)
    {
        pauseTitle.text = LocalizedTextDatabase.Instance.Get("rb_pause").ToUpper();
        // The caller's message is shown upper-cased in arenaLabel.
        arenaLabel.text = pauseMessage.ToUpper();
        bool isPopUpHelpEnabled = GameSaveManager.RetrieveBoolValue(GameSaveDataId.isPopUpHelpEnabled);
        bool isFastLoadEnabled = GameSaveManager.RetrieveBoolValue(GameSaveDataId.isFastLoadEnabled);

        muteMusicToggle = muteMusicButton.GetComponentInChildren<ToggleIcon>();
        muteSfxToggle = muteSFXButton.GetComponentInChildren<ToggleIcon>();
        popUpHelpToggle = popUpHelpButton.GetComponentInChildren<ToggleIcon>();
        fastLoadToggle = fastLoadButton.GetComponentInChildren<ToggleIcon>();


        SetMuteButtonsIcons();
        SetPopUpHelpButtonIcons(isPopUpHelpEnabled);
        SetFastLoadButtonIcons(isFastLoadEnabled);

        AddListeners();
        Intro();
        SetInitialSelectedUIElement(fastLoadButton.gameObject);
        // Applies the current mode once by hand; the subscription below covers only later changes,
        // and removing first keeps a single subscription across repeated Shows.
        HandleOnInputMethodChange(UIInputManager.Instance.currentInputMode);
        UIInputManager.Instance.OnInputMethodChange -= HandleOnInputMethodChange;
        UIInputManager.Instance.OnInputMethodChange += HandleOnInputMethodChange;
    }

    /// <summary>
    /// The input-mode handler is removed here rather than in Close, as long as the UIInputManager
    /// instance still exists.
    /// </summary>
    void OnDestroy()
    {
        if (UIInputManager.Instance != null)
        {
            UIInputManager.Instance.OnInputMethodChange -= HandleOnInputMethodChange;
        }
    }

    //=========================================================
    //	Private Methods
    //=========================================================
    void Update()
    {
        // Escape, Action2 or Start each invoke the resume button's onButtonClick, the same path as
        // clicking it.
        bool isButtonPressed = false;
        isButtonPressed = isButtonPressed || Input.GetKeyDown(KeyCode.Escape);
        isButtonPressed = isButtonPressed || UIInputManager.Instance.inputController.GetButtonDown(InputController.ButtonName.Action2);
        isButtonPressed = isButtonPressed || UIInputManager.Instance.inputController.GetButtonDown(InputController.ButtonName.Start);

        if (isButtonPressed)
        {
            resumeButton.onButtonClick();
        }
    }

    /// <summary>
    /// Shared OnMouseOut handler, also used when input leaves gamepad mode.
    /// </summary>
    private void HandleOnButtonMouseOut()
    {
        pauseHelp.text = string.Empty;
    }

    /// <summary>
    /// Raises the saved music level by one and wraps past 10: 10 returns 11, which is stored as 0
    /// with muteMusic set, and the next click gives 1 and unmutes.
    /// </summary>
    private void OnMuteMusicButtonClick()
    {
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

        SetMuteButtonsIcons();
        HandleOnMuteMusicButtonSelect();
    }

    /// <summary>
    /// Same cycle on sfxLevel and muteSFX.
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
        // The flag is stored before repainting so the select handler below reads the new value.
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

    private void HandleOnQuitButtonSelect()
    {
        pauseHelp.text = LocalizedTextDatabase.Instance.Get("rb_quit").ToUpper();
    }

    private void HandleOnResumeButtonSelect()
    {
        pauseHelp.text = LocalizedTextDatabase.Instance.Get("rb_resume").ToUpper();
    }

    private void HandleOnPopUpHelpButtonSelect()
    {
        // In Mouse mode the line is blanked, since this button is active only for gamepad input.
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

    private void SetPopUpHelpButtonIcons(bool isEnabled)
    {
        popUpHelpToggle.SetToggle(isEnabled);
    }

    private void SetFastLoadButtonIcons(bool isEnabled)
    {
        fastLoadToggle.SetToggle(isEnabled);
    }

    private void HandleOnMuteMusicButtonSelect()
    {
        bool isEnabled = !AudioManager.Instance.muteMusic;
        // A stored level of 7 displays as "70%"; the percentage shows only while music is unmuted,
        // otherwise the disabled text.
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
    /// Blanks the help line first so no status text remains after the panel closes.
    /// </summary>
    public void Close()
    {
        pauseHelp.text = string.Empty;

        RemoveListeners();
        Outro();
    }

    /// <summary>
    /// Only the four setting buttons get click handlers here; quit and resume get hover, select and
    /// exit handlers.
    /// </summary>
    private void AddListeners()
    {
        // Clearing first stops repeated Shows from stacking handlers that would run an action more
        // than once per click.
        RemoveListeners();

        muteMusicButton.OnClick += OnMuteMusicButtonClick;
        muteSFXButton.OnClick += OnMuteSFXButtonClick;
        popUpHelpButton.OnClick += HandleOnPopUpHelpButtonClick;
        fastLoadButton.OnClick += HandleOnFastLoadButtonClick;

        quitButton.OnMouseOver += HandleOnQuitButtonSelect;
        resumeButton.OnMouseOver += HandleOnResumeButtonSelect;
        muteMusicButton.OnMouseOver += HandleOnMuteMusicButtonSelect;
        muteSFXButton.OnMouseOver += HandleOnMuteSFXButtonSelect;
        popUpHelpButton.OnMouseOver += HandleOnPopUpHelpButtonSelect;
        fastLoadButton.OnMouseOver += HandleOnFastLoadButtonSelect;

        quitButton.OnMouseOut += HandleOnButtonMouseOut;
        resumeButton.OnMouseOut += HandleOnButtonMouseOut;
        muteMusicButton.OnMouseOut += HandleOnButtonMouseOut;
        muteSFXButton.OnMouseOut += HandleOnButtonMouseOut;
        popUpHelpButton.OnMouseOut += HandleOnButtonMouseOut;
        fastLoadButton.OnMouseOut += HandleOnButtonMouseOut;

        quitButton.OnGamepadSelect += HandleOnQuitButtonSelect;
        resumeButton.OnGamepadSelect += HandleOnResumeButtonSelect;
        muteMusicButton.OnGamepadSelect += HandleOnMuteMusicButtonSelect;
        muteSFXButton.OnGamepadSelect += HandleOnMuteSFXButtonSelect;
        popUpHelpButton.OnGamepadSelect += HandleOnPopUpHelpButtonSelect;
        fastLoadButton.OnGamepadSelect += HandleOnFastLoadButtonSelect;
    }

    /// <summary>
    /// Mirrors AddListeners; anything added there but not removed here stays attached after Close.
    /// </summary>
    private void RemoveListeners()
    {
        muteMusicButton.OnClick -= OnMuteMusicButtonClick;
        muteSFXButton.OnClick -= OnMuteSFXButtonClick;
        popUpHelpButton.OnClick -= HandleOnPopUpHelpButtonClick;
        fastLoadButton.OnClick -= HandleOnFastLoadButtonClick;

        quitButton.OnMouseOver -= HandleOnQuitButtonSelect;
        resumeButton.OnMouseOver -= HandleOnResumeButtonSelect;
        muteMusicButton.OnMouseOver -= HandleOnMuteMusicButtonSelect;
        muteSFXButton.OnMouseOver -= HandleOnMuteSFXButtonSelect;
        popUpHelpButton.OnMouseOver -= HandleOnPopUpHelpButtonSelect;
        fastLoadButton.OnMouseOver -= HandleOnFastLoadButtonSelect;

        quitButton.OnMouseOut -= HandleOnButtonMouseOut;
        resumeButton.OnMouseOut -= HandleOnButtonMouseOut;
        muteMusicButton.OnMouseOut -= HandleOnButtonMouseOut;
        muteSFXButton.OnMouseOut -= HandleOnButtonMouseOut;
        popUpHelpButton.OnMouseOut -= HandleOnButtonMouseOut;
        fastLoadButton.OnMouseOut -= HandleOnButtonMouseOut;

        quitButton.OnGamepadSelect -= HandleOnQuitButtonSelect;
        resumeButton.OnGamepadSelect -= HandleOnResumeButtonSelect;
        muteMusicButton.OnGamepadSelect -= HandleOnMuteMusicButtonSelect;
        muteSFXButton.OnGamepadSelect -= HandleOnMuteSFXButtonSelect;
        popUpHelpButton.OnGamepadSelect -= HandleOnPopUpHelpButtonSelect;
        fastLoadButton.OnGamepadSelect -= HandleOnFastLoadButtonSelect;
    }

    /// <summary>
    /// Turns the buttons on or off with the menu; the pop-up help button is handled separately
    /// below.
    /// </summary>
    protected override void OnMenuActive(bool isActive)
    {
        muteMusicButton.SetButtonActive(isActive);
        muteSFXButton.SetButtonActive(isActive);
        quitButton.SetButtonActive(isActive);
        resumeButton.SetButtonActive(isActive);

        if (isActive == true)
        {
            //NOTE: The popup help button is deffered to the current input mode because is gamepad only
            HandleOnInputMethodChange(UIInputManager.Instance.currentInputMode);
        }
        else
        {
            // When inactive the pop-up help button is switched off whatever the input mode.
            popUpHelpButton.SetButtonActive(false);
        }
    }

    /// <summary>
    /// Called from Show, from OnMenuActive and on every input-mode change; the pop-up help button
    /// is usable only with a gamepad.
    /// </summary>
    void HandleOnInputMethodChange(InputMode inputMode)
    {
        popUpHelpButton.SetButtonActive(inputMode == InputMode.Gamepad);

        if (inputMode != InputMode.Gamepad)
        {
            HandleOnButtonMouseOut();
        }
    }
}
