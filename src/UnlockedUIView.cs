/*
 * Shows a generic unlock panel with the caller's title and message in upper case, plus localized
 * NEW and OK labels. The OK handler removes itself before passing the stored callback to Outro.
 */
using System;
using CustomUI;
using UnityEngine.UI;

public class UnlockedUIView : SlideUIMenu
{
    public Text titleLabel;
    public Text messageLabel;
    public UIButton okButton;

    private Action onEndAction;

    public Text newLabel;

    public void Show(string title, string message, Action onEndAction)
    {
        this.onEndAction = onEndAction;

        titleLabel.text = title.ToUpper();
        messageLabel.text = message.ToUpper();

        newLabel.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_new").ToUpper();
        okButton.GetComponentInChildren<UiTextButton>().SetText(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_ok").ToUpper());
        okButton.OnClick += OnOKButtonClick;

        MonoSingleton<AudioManager>.Instance.PlaySFX(MonoSingleton<GeneralAudioDatabase>.Instance.SlideIn, MonoSingleton<GeneralAudioDatabase>.Instance.SlideInLevel);
    }

    public void OnOKButtonClick()
    {
        okButton.OnClick -= OnOKButtonClick;

        Outro(onEndAction);
    }
}
