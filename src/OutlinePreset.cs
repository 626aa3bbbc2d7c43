/*
 * Holds one outline look, a glow intensity level and a colour, as a ScriptableObject asset.
 */
using UnityEngine;
using UnityEngine.UI;

public class OutlinePreset : ScriptableObject
{
    public OutlinePresetGlowIntensityOptions glowIntensitySetting = OutlinePresetGlowIntensityOptions.Normal;
    public Color outlineColor = Color.white;
}
