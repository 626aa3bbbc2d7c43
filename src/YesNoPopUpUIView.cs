/*
 * A yes/no confirmation popup. Init sets the button texts, either localized defaults or the given
 * strings, uppercased, and hides the popup. Show stores both callbacks and subscribes the buttons.
 * Either button hides the popup, which also unsubscribes both, and then runs its own callback if
 * one is set.
 */
using System;
using TMPro;
using UnityEngine;
using CustomUI;

public class YesNoPopUpUIView : UIMenu
{
    public TextMeshProUGUI messageLabel;

    public UIButton yesButton;
    public UIButton noButton;

    private Action onYesAction;
    private Action onNoAction;

    public void Init()
    {
        Init(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_yes"), MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_no"));
    }

    public void Init(string yesMessage, string noMessage)
    {
        yesButton.GetComponentInChildren<UiTextButton>().SetText(yesMessage.ToUpper());
        noButton.GetComponentInChildren<UiTextButton>().SetText(noMessage.ToUpper());
        Hide();
    }

    public void Show(string message, Action onYesAction, Action onNoAction)
    {
        this.onYesAction = onYesAction;
        this.onNoAction = onNoAction;

        gameObject.SetActive(true);

        messageLabel.text = message;

        yesButton.OnClick += OnYesButtonClick;
        noButton.OnClick += OnNoButtonClick;
    }

    /// <summary>
    /// Unsubscribing here means every close, whether by either button or a direct call, drops both
    /// handlers together.
    /// </summary>
    public void Hide()
    {
        yesButton.OnClick -= OnYesButtonClick;
        noButton.OnClick -= OnNoButtonClick;

        gameObject.SetActive(false);
    }

    public void OnYesButtonClick()
    {
        Hide();

        if (onYesAction != null)
        {
            onYesAction();
        }
    }

    public void OnNoButtonClick()
    {
        Hide();

        if (onNoAction != null)
        {
            onNoAction();
        }
    }
}
