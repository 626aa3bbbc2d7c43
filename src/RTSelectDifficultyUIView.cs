/*
 * Presents a choice between normal and hard difficulty as a slide-in menu. Show fills all texts,
 * subscribes to both choose buttons, their gamepad-select events and input mode changes, plays the
 * intro and focuses the hard button. Gamepad focus moves are tracked in isNormalSelected so the
 * focused button's label can carry a prefix. Choosing either button unsubscribes everything and
 * raises OnDifficultySelected with that level through Outro.
 */
using System;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using CustomUI;

public class RTSelectDifficultyUIView : SlideUIMenu {
    public event Action<Main.DifficultyLevel> OnDifficultySelected;

    public Text title;

    public Text normalTitle;
    public TextMeshProUGUI normalBody;
    public UIButton normalChooseButton;
    public TextMeshProUGUI normalChooseButtonLabel;

    public Text hardTitle;
    public TextMeshProUGUI hardBody;
    public UIButton hardChooseButton;
    public TextMeshProUGUI hardChooseButtonLabel;

    private string messageWithoutIcon;

    /// <summary>
    /// Starts false, which matches the hard button that Show focuses first; only the gamepad select
    /// handlers change it.
    /// </summary>
    private bool isNormalSelected;

    public void Show() {        
        int level = PersistentMonoSingleton<Main>.Instance.currentTournament.currentArenaIndex + 1;

        this.title.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get ("rb_select_difficulty_title").ToUpper ();

        this.normalTitle.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get ("rb_difficulty_normal").ToUpper ();
        this.normalBody.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get ("rb_difficulty_normal_description").ToUpper ();

        this.hardTitle.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get ("rb_difficulty_hard").ToUpper ();
        this.hardBody.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get ("rb_difficulty_hard_description").ToUpper ();

        string chooseButtonLabel = MonoSingleton<LocalizedTextDatabase>.Instance.Get ("rb_choose").ToUpper ();
        // Both labels start as the plain text; a prefix appears only once UpdateButtonText runs
        // after a gamepad select or an input mode change.
        this.normalChooseButtonLabel.text = chooseButtonLabel;
        this.hardChooseButtonLabel.text = chooseButtonLabel;

        AddListeners ();

        Intro ();
        SetInitialSelectedUIElement (hardChooseButton.gameObject);
    }

    private void AddListeners() {
        this.normalChooseButton.OnClick += HandleNormalChosen;
        this.hardChooseButton.OnClick += HandleHardChosen;
        this.normalChooseButton.OnGamepadSelect += HandleNormalSelected;
        this.hardChooseButton.OnGamepadSelect += HandleHardSelected;

        PersistentMonoSingleton<UIInputManager>.Instance.OnInputMethodChange += HandleInputMethodChange;
    }

    private void RemoveListeners() {
        this.normalChooseButton.OnClick -= HandleNormalChosen;
        this.hardChooseButton.OnClick -= HandleHardChosen;
        this.normalChooseButton.OnGamepadSelect -= HandleNormalSelected;
        this.hardChooseButton.OnGamepadSelect -= HandleHardSelected;

        PersistentMonoSingleton<UIInputManager>.Instance.OnInputMethodChange -= HandleInputMethodChange;
    }

    void HandleInputMethodChange (InputMode inputMode) {
        UpdateButtonText ();
    }

    void HandleNormalSelected () {
        this.isNormalSelected = true;
        UpdateButtonText ();
    }

    void HandleHardSelected () {
        this.isNormalSelected = false;
        UpdateButtonText ();
    }

    void UpdateButtonText () {
        string label = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_choose").ToUpper();

        // Whatever string this returns goes in front of the focused button's label only; with hard
        // focused, the hard label becomes that string plus the choose text and the normal label
        // stays bare.
        string button = GamePadTextIconHandler.RetrieveGamePadIconSpriteTagIfApplicable (InputController.ButtonName.Action1, string.Empty, " ");

        normalChooseButtonLabel.text = isNormalSelected ? button + label : label;
        hardChooseButtonLabel.text = !isNormalSelected ? button + label : label;
    }

    private void HandleNormalChosen() {
        // Unsubscribing before Outro keeps a second click from raising another selection.
        RemoveListeners ();
        Outro (() => {
            if (OnDifficultySelected != null) {
                OnDifficultySelected (Main.DifficultyLevel.Normal);
            }
        });
    }

    private void HandleHardChosen() {
        RemoveListeners ();
        Outro (() => {
            if (OnDifficultySelected != null) {
                OnDifficultySelected (Main.DifficultyLevel.Hard);
            }
        });
    }
}
