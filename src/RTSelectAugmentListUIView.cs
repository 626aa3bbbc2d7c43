/*
 * Wraps the customise menu in a slide-in screen for choosing a robot's augments. Init hands the
 * robot to the customise menu, labels the OK and back buttons, and subscribes to them and to input
 * mode changes. The customise menu follows the current input mode. Either button unsubscribes
 * everything and raises OnReady or OnBack through Outro.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using CustomUI;

public class RTSelectAugmentListUIView : SlideUIMenu {
    public event Action OnBack;
    public event Action OnReady;

    public UIButton readyButton;
    public UIButton backButton;

    public Text title;

    public MapShopUIView_Customise customiseMenu;

    private RRobot robot;

    public void Init(RRobot robot) {
        this.robot = robot;

        // The customise menu is initialised with the robot and put into its sub-menu state before
        // any listener can forward an input mode to it.
        this.customiseMenu.Init (robot);
        this.customiseMenu.SetSubMenuActive (true);

        this.readyButton.GetComponentInChildren<UiTextButton>().SetText(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_ok"));
        this.backButton.GetComponentInChildren<UiTextButton>().SetText(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_back"));

        AddListeners ();
    }

    public void HandleOnBackButtonClicked() {
        // Dropping the listeners first means a second click during Outro raises nothing.
        RemoveListeners ();

        Outro (() => {
            if (OnBack != null) {
                OnBack();
            }
        });
    }

    public void HandleOnReadyButtonClicked() {
        RemoveListeners ();

        Outro (() => {
            if (OnReady != null) {
                OnReady();
            }
        });
    }

    private void AddListeners() {
        // remove listeners incase they were added to already
        this.backButton.OnClick -= HandleOnBackButtonClicked;
        this.readyButton.OnClick -= HandleOnReadyButtonClicked;

        this.backButton.OnClick += HandleOnBackButtonClicked;
        this.readyButton.OnClick += HandleOnReadyButtonClicked;

        // Add input listener + call it ocne for initial state
        HandleOnInputMethodChange (PersistentMonoSingleton<UIInputManager>.Instance.currentInputMode);
        PersistentMonoSingleton<UIInputManager>.Instance.OnInputMethodChange -= HandleOnInputMethodChange;
        PersistentMonoSingleton<UIInputManager>.Instance.OnInputMethodChange += HandleOnInputMethodChange;
    }

    private void RemoveListeners() {
        this.backButton.OnClick -= HandleOnBackButtonClicked;
        this.readyButton.OnClick -= HandleOnReadyButtonClicked;

        // Remove input method listener
        if (PersistentMonoSingleton<UIInputManager>.Instance != null) {
            PersistentMonoSingleton<UIInputManager>.Instance.OnInputMethodChange -= HandleOnInputMethodChange;
        }
    }

    private void HandleOnInputMethodChange(InputMode inputMethod) {
        this.customiseMenu.ChangeInputMethod (inputMethod);
    }
}
