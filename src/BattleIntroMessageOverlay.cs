/*
 * Shows a battle intro message in upper case, with a done button.
 */
using CustomUI;
using UnityEngine.UI;

public class BattleIntroMessageOverlay : UIMenu {
    public Text messageLabel;
    public UIButton doneButton;

    public void ShowMessage(string message) {
        messageLabel.text = message.ToUpper();
    }
}
