/*
 * Fills a hand-over overlay between turns: the title template has "#robotName" replaced, and one
 * of three message templates, chosen by input type, has "#userName" replaced with the player name.
 */
using CustomUI;
using UnityEngine;
using UnityEngine.UI;

public class PassDeviceOverlay : UIMenu
{
    public Text titleLabel;
    public Text subtitleLabel;
    public UIButton readyButton;

    public void Show(string playerName, string robotName)
    {
        string title = LocalizedTextDatabase.Instance.Get("rb_playerTurn");
        string message;

        if (UIInputManager.Instance.IsGamepadInputMode)
        {
            message = LocalizedTextDatabase.Instance.Get("rb_passGamePad");
        }
        else
        {
            // Without gamepad input, handheld devices get the pass-device text and all others the
            // mouse text.
            if (CustomUtil.IsDeviceHandheld())
            {
                message = LocalizedTextDatabase.Instance.Get("rb_passDevice");
            }
            else
            {
                message = LocalizedTextDatabase.Instance.Get("rb_passMouse");
            }
        }

        title = title.Replace("#robotName", robotName);
        message = message.Replace("#userName", playerName);

        titleLabel.text = title.ToUpper();
        subtitleLabel.text = message.ToUpper();

        readyButton.GetComponentInChildren<UiTextButton>().SetText(LocalizedTextDatabase.Instance.Get("rb_ready").ToUpper());
    }
}
