/*
 * A popup with only a message. Show activates it, and Close plays the "Outro" animation and
 * deactivates the object when that animation ends; the handler removes itself.
 */
using TMPro;
using UnityEngine;
using CustomUI;

public class NoButtonPopUpUIView : UIMenu
{
    public TextMeshProUGUI messageLabel;
    public AnimationHandler2 animationHandler;

    public void Init()
    {
        Hide();
    }

    public void Show(string message)
    {
        gameObject.SetActive(true);

        messageLabel.text = message;
    }

    private void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Close()
    {
        animationHandler.Play("Outro");
        animationHandler.OnAnimationEnd += OnOutroAnimationEnd;
    }

    private void OnOutroAnimationEnd(string animationName)
    {
        animationHandler.OnAnimationEnd -= OnOutroAnimationEnd;

        Hide();
    }
}
