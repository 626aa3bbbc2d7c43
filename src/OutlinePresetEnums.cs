using UnityEngine;

/// <summary>
/// Describes the value of glowIntensity of Glow Options Preset
/// （グロー設定プリセットのglowIntensity値を指す列挙体）
/// </summary>
public enum OutlinePresetGlowIntensityOptions { Normal, Medium, Intense }

/// <summary>
/// Describes the value of outlineSize of Glow Options Preset
/// （グロー設定プリセットのOutlineSize値を指す列挙体）
/// </summary>
public enum OutlinePresetOutlineSizeOptions { None, Small, Normal, Medium, Bold, Bolder }
