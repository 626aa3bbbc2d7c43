/*
 * Fills, positions and shows a help box for an augment, with a title note for equipped or heart
 * augments, and hides it again.
 */
using System;
using UnityEngine;
using TMPro;

public class RobotSelect_AugmentHelpBox : MonoBehaviour {
    public TextMeshProUGUI titleLabel;
    public TextMeshProUGUI messageLabel;

    public void Show(string title, string message, bool isEquipped, bool isHeartAugment, Vector3 position) {
        string showTitle = title;
        // A heart augment gets the combined note even when isEquipped is false; otherwise the
        // equipped note appears only when the augment is equipped.
        if (isHeartAugment) {
            showTitle += "\n(" + MonoSingleton<LocalizedTextDatabase>.Instance.Get ("rb_equippedAndHeart") + ")";
        } else if(isEquipped) {
            showTitle += "\n(" + MonoSingleton<LocalizedTextDatabase>.Instance.Get ("rb_equipped") + ")";
        }

        titleLabel.text = showTitle.ToUpper ();

        messageLabel.text = MonoSingleton<LocalizedTextDatabase>.Instance.ToUpper (message);

        gameObject.SetActive (true);
        transform.position = position;
    }

    public void Hide() {
        gameObject.SetActive (false);
    }
}
