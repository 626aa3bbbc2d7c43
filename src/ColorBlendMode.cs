using UnityEngine;

/// <summary>
/// Describes how two Colors blend together
/// （２つのカラーがどのようにブレンドしていくかの説明）
/// </summary>
public enum ColorBlendMode
{
    /// <summary>
    /// Normal
    /// </summary>
    Normal,
    /// <summary>
    /// Additive
    /// </summary>
    Additive,
    /// <summary>
    /// Multiply
    /// </summary>
    Multiply,
    /// <summary>
    /// Screen
    /// </summary>
    Screen,
    /// <summary>
    /// Overlay
    /// </summary>
    Overlay,
    /// <summary>
    /// Darken
    /// </summary>
    Darken,
    /// <summary>
    /// Lighten
    /// </summary>
    Lighten,
    /// <summary>
    /// Difference
    /// </summary>
    Difference,
    /// <summary>
    /// Hue
    /// </summary>
    Hue,
    /// <summary>
    /// Saturation
    /// </summary>
    Saturation,
    /// <summary>
    /// Color
    /// </summary>
    Color,
    /// <summary>
    /// Luminosity
    /// </summary>
    Luminosity
}
