/*
 * Enabling restores full alpha on the label and image; disabling deactivates the whole object, and
 * a later enable does not reactivate it.
 */
using UnityEngine;

public class RBDockComboTagView : UIGamePadElement {
    public TMPro.TextMeshPro comboLabel;
    public SpriteRenderer buttonImage;

    public void SetTagEnabled(bool isEnabled) {
        if(isEnabled == true) {
            comboLabel.color = comboLabel.color.SetAlpha(1f);
            buttonImage.color = buttonImage.color.SetAlpha(1f);
        } else {
            this.gameObject.SetActive(false);
        }
    }
}
