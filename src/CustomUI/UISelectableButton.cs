/*
 * Shows a selection marker and swaps in a highlighted sprite on a button, but only while gamepad
 * input drives selection. OnSelect and OnDeselect turn the marker on and off in gamepad mode,
 * switching away from gamepad mode clears it, and a click clears it unless Toggle is set. Awake
 * records the button's original sprite state once, so SetSelected can restore it later; the base
 * UIButton supplies button, OnClick and the select hooks.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CustomUI
{
    public class UISelectableButton : UIButton
    {
        public GameObject selected;
        public Sprite SelectedButtonSprite;

        public bool Toggle;

        /// <summary>
        /// Recorded in Awake from the button; restoring it on deselect undoes the
        /// highlighted-sprite swap.
        /// </summary>
        private SpriteState normalButtonState;
        private SpriteState selectedButtonState;

        private void Awake()
        {
            base.Awake();
            selected.SetActive(false);

            if (button != null)
            {
                normalButtonState = button.spriteState;
                // SpriteState is a struct, so this copy differs from the normal state only in its
                // highlighted sprite.
                selectedButtonState = normalButtonState;
                selectedButtonState.highlightedSprite = SelectedButtonSprite;
            }

            // Applies the current mode at once, since the event only reports later changes.
            UpdateInputMode(PersistentMonoSingleton<UIInputManager>.Instance.currentInputMode);
            // Removing before adding keeps each handler registered at most once.
            OnClick -= OnSelectableButtonClick;
            PersistentMonoSingleton<UIInputManager>.Instance.OnInputMethodChange -= UpdateInputMode;
            OnClick += OnSelectableButtonClick;
            PersistentMonoSingleton<UIInputManager>.Instance.OnInputMethodChange += UpdateInputMode;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            OnClick -= OnSelectableButtonClick;
            // The null check skips unsubscribing when the input manager instance no longer exists.
            if (PersistentMonoSingleton<UIInputManager>.Instance != null)
            {
                PersistentMonoSingleton<UIInputManager>.Instance.OnInputMethodChange -= UpdateInputMode;
            }
        }

        private void OnSelectableButtonClick()
        {
            // With Toggle set, a click leaves the marker as the last select or deselect set it.
            if (!Toggle)
            {
                SetSelected(false);
            }
        }

        private void SetSelected(bool selected)
        {
            this.selected.SetActive(selected);
            if (button != null)
            {
                if (selected)
                {
                    // Without a selected sprite the sprite state is left as it is, so only the
                    // marker object shows selection.
                    if (SelectedButtonSprite != null)
                    {
                        button.spriteState = selectedButtonState;
                    }
                }
                else
                {
                    button.spriteState = normalButtonState;
                }
            }
        }

        public override void OnSelect()
        {
            base.OnSelect();
            if (PersistentMonoSingleton<UIInputManager>.Instance.currentInputMode == InputMode.Gamepad)
            {
                SetSelected(true);
            }
        }

        public override void OnDeselect()
        {
            base.OnDeselect();

            if (PersistentMonoSingleton<UIInputManager>.Instance.currentInputMode == InputMode.Gamepad)
            {
                SetSelected(false);
            }
        }

        private void UpdateInputMode(InputMode inputMode)
        {
            if (inputMode != InputMode.Gamepad)
            {
                // get the selectable button to be not selected during non-gamepad mode
                SetSelected(false);
            }
        }
    }
}
