/*
 * A one-button popup. Show stores the callback and subscribes the button. A click unsubscribes at
 * once and plays "Outro"; when that animation ends the popup hides and then runs the stored
 * action. Hide also drops the button subscription.
 */
using System;
using TMPro;
using UnityEngine;
using CustomUI;

public class OKPopUpUIView : UIMenu
{
    public TextMeshProUGUI messageLabel;

    public UIButton okButton;

    public AnimationHandler2 animationHandler;

    /// <summary>
    /// May be null, in which case the OK press only closes the popup.
    /// </summary>
    private Action onOKAction = null;

    public void Init(string okButtonMessage)
    {
        okButton.GetComponentInChildren<UiTextButton>().SetText(okButtonMessage);
        Hide();
    }

    public void Show(string message, Action onOKAction)
    {
        this.onOKAction = onOKAction;

        gameObject.SetActive(true);

        messageLabel.text = message;

        okButton.OnClick += OnOKButtonClick;
    }

    public void Hide()
    {
        okButton.OnClick -= OnOKButtonClick;
        gameObject.SetActive(false);
    }

    public void OnOKButtonClick()
    {
        okButton.OnClick -= OnOKButtonClick;
        animationHandler.Play("Outro");
        animationHandler.OnAnimationEnd += OnOutroAnimationEnd;
    }

    private void OnOutroAnimationEnd(string animationName)
    {
        animationHandler.OnAnimationEnd -= OnOutroAnimationEnd;
        Hide();

        if (onOKAction != null)
        {
            onOKAction();
        }
    }
}
