using UnityEngine;

/// <summary>
/// Editor attribute: shows a Vector2 as two toggles, one for each axis.
/// </summary>
public class Vector2ToggleAttribute : PropertyAttribute
{
}
