/*
 * Shows a message in upper case and, when an OK button is assigned, labels it with the localized
 * OK text.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using I2.Loc;

public class RBMessageFadeUIView : UIMenu
{
    public Text title;
    public UiTextButton OkButton;

    public void Show(string message)
    {
        title.text = message.ToUpper();

        if(OkButton != null)
        {
            OkButton.SetText(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_ok"));
        }


    }
}
