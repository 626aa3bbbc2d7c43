using UnityEngine;

namespace CustomUI
{
    /// <summary>
    /// An item of a list that a gamepad moves a selection over (MenuItemListGamePadHandler).
    /// </summary>
    public interface IUISelectableItem
    {
        bool CanBeSelected { get; }

        /// <summary>
        /// World position, used to scroll the item into view.
        /// </summary>
        Vector3 Position { get; }

        void SetSelected(bool isSelected);

        void ClickItem();
    }
}
