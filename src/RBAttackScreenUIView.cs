/*
 * Attack screen UI whose skip button is hidden in online games or on request.
 */
using CustomUI;
using UnityEngine;

public class RBAttackScreenUIView : UIMenu {
    public UIButton skipButton;

    public void Init() {
        skipButton.gameObject.SetActive(!Main.Instance.isOnline);
        skipButton.GetComponentInChildren<UiTextButton>().SetText("  <sprite=33>");
    }

    public void HideSkipButton() {
        skipButton.gameObject.SetActive(false);
    }
}
