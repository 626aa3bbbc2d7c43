/*
 * Button for one robot that shows its head icon and a selection marker and reports itself through
 * OnRobotButtonClick.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class RobotUIButton : CustomUI.UIButton {
    public CharacterProperties character { get; private set; }

    public Image characterIcon;
    public GameObject selected;

    public event Action<RobotUIButton> OnRobotButtonClick;

    public void SetData(CharacterProperties character) {
        this.character = character;

        characterIcon.sprite = character.headSprite;

        SetSelected(false);

        // Each SetData call adds another handler.
        OnClick += OnBaseClick;
    }

    void OnBaseClick() {
        if (OnRobotButtonClick != null) {
            OnRobotButtonClick(this);
        }
    }

    public void SetSelected(bool isSelected) {
        selected.SetActive(isSelected);
    }

    /// <summary>
    /// Gamepad selection reports the robot too, without the click sound.
    /// </summary>
    public override void OnSelect () {
		OnBaseClick ();
	}
}
