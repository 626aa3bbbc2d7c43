/*
 * Drives the single-player robot selection screen. Init fills the labels, binds both pad buttons
 * to the first player's input, prepares the robot panel, subscribes to it and plays the slide-in
 * sound. The select button is enabled only while the panel shows an owned robot. Either button
 * ends the screen by unsubscribing and raising OnBack or OnSelect through Outro.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using CustomUI;
using TMPro;

public class QuickBattleSelectRobotUIView : SlideUIMenu {
    public event Action OnBack;
    public event Action OnSelect;

    public Text title;

    public QuickBattleSelectRobotUI_RobotUIView p1Panel;

    public UIPadButton backButton;
    public UIPadButton selectButton;

    public void Init() {        
        title.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_select_robot").ToUpper();


        backButton.GetComponentInChildren<UiTextButton>().SetText(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_back").ToUpper());

        backButton.SetInputController(new InputController(InputIndex.P1));


        selectButton.GetComponentInChildren<UiTextButton>().SetText(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_select").ToUpper());
        selectButton.SetInputController(new InputController(InputIndex.P1));


        // The panel picks its first robot inside its own Init, before the subscription below, so
        // that first OnRobotChange does not reach HandleOnRobotChange.
        p1Panel.Init ();

        p1Panel.OnRobotChange += HandleOnRobotChange;
        backButton.OnClick += HandleOnBackClick;
        selectButton.OnClick += HandleOnSelectClick;

        MonoSingleton<AudioManager>.Instance.PlaySFX(MonoSingleton<GeneralAudioDatabase>.Instance.SlideIn, MonoSingleton<GeneralAudioDatabase>.Instance.SlideInLevel);
    }

    private void HandleOnRobotChange(string robotID, bool isLocked) {
        selectButton.SetButtonActive (!isLocked);
    }

    private void HandleOnBackClick() {
        // All three subscriptions are dropped so that a second click during Outro raises no
        // further event.
        backButton.OnClick -= HandleOnBackClick;
        selectButton.OnClick -= HandleOnSelectClick;
        p1Panel.OnRobotChange -= HandleOnRobotChange;

        Outro (() => {
            if (OnBack != null) {
                OnBack.Invoke();
            }
        });
    }

    private void HandleOnSelectClick() {
        backButton.OnClick -= HandleOnBackClick;
        selectButton.OnClick -= HandleOnSelectClick;
        p1Panel.OnRobotChange -= HandleOnRobotChange;

        Outro (() => {
            if (OnSelect != null) {
                OnSelect.Invoke();
            }
        });
    }
}
