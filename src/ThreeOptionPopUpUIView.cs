/*
 * A popup with a message and three buttons, each bound to its own callback. Show sets the
 * uppercased button texts, stores the actions, activates the popup and subscribes all three
 * buttons. A click on any button hides the popup, unsubscribes all three and then runs that
 * button's action, which may be null.
 */
using System;
using TMPro;
using UnityEngine;
using CustomUI;

public class ThreeOptionPopUpUIView : UIMenu
{
    public TextMeshProUGUI messageLabel;

    public UIButton button1;
    public UIButton button2;
    public UIButton button3;

    private Action action1;
    private Action action2;
    private Action action3;

    public void Init()
    {
        Hide();
    }

    public void Show(string button1Text,
                     string button2Text,
                     string button3Text,
                     string message, 
                     Action action1, Action action2, Action action3)
    {
        // Only the button texts are uppercased; the message is shown as given.
        button1.GetComponentInChildren<UiTextButton>().SetText(button1Text.ToUpper());
        button2.GetComponentInChildren<UiTextButton>().SetText(button2Text.ToUpper());
        button3.GetComponentInChildren<UiTextButton>().SetText(button3Text.ToUpper());

        this.action1 = action1;
        this.action2 = action2;
        this.action3 = action3;

        gameObject.SetActive(true);
        messageLabel.text = message;

        AddListeners();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void HandleOnButton1Click()
    {
        Hide();
        // Removing all three handlers means only the first click counts until Show subscribes them
        // again.
        RemoveListeners();
        if (action1 != null)
        {
            action1();
        }
    }

    public void HandleOnButton2Click()
    {
        Hide();
        RemoveListeners();
        if (action2 != null)
        {
            action2();
        }
    }

    public void HandleOnButton3Click()
    {
        Hide();
        RemoveListeners();
        if (action3 != null)
        {
            action3();
        }
    }

    private void AddListeners()
    {
        button1.OnClick += HandleOnButton1Click;
        button2.OnClick += HandleOnButton2Click;
        button3.OnClick += HandleOnButton3Click;
    }

    private void RemoveListeners()
    {
        button1.OnClick -= HandleOnButton1Click;
        button2.OnClick -= HandleOnButton2Click;
        button3.OnClick -= HandleOnButton3Click;
    }
}
