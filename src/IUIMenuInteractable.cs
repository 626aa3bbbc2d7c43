/// <summary>
/// Marks a UI element that UIMenuInteractableCursor reports when the cursor hovers it.
/// </summary>
public interface IUIMenuInteractable
{
}
