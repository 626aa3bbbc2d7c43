using UnityEngine;

/// <summary>
/// Describes how two Textures blend together
/// （２つのテクスチャがどのようにブレンドしていくかの説明）
/// </summary>
public enum TextureBlendMode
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
    Luminosity,
    /// <summary>
    /// Overwrite
    /// </summary>
    Overwrite,
    /// <summary>
    /// Ignore
    /// </summary>
    Ignore
}
