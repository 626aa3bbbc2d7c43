/*
 * Maps string keys to outline presets, and a preset's glow level to one of three sprites, all held
 * in an asset edited in the Unity inspector. A caller gets a preset by key with GetOutline, or
 * takes the first entry with GetDefaultOutline. It then passes that preset to
 * RetrieveOutlineSpriteByPreset to pick the sprite.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class OutlinePresetSet : ScriptableObject
{
    // Sprites [Drag and Dropping via Editor]
    public Sprite outline_Normal;
    public Sprite outline_Medium;
    public Sprite outline_Intense;
    public OutlinePresetSetItem[] outlines;


    // Outline Set Utility
    public OutlinePreset GetDefaultOutline()
    {
        // Both lookups log an error and return null when they find nothing, so callers must
        // null-check the result.
        if(outlines.IsNullOrEmpty())
        {
            Debug.LogError("Outlines are null or empty at OutlineController on '"+ name + "'");
            return null;
        }

        // The first array entry serves as the default, so its order in the inspector matters.
        return outlines[0].Value;
    }


    public OutlinePreset GetOutline(string _presetName)
    {
        // This is a linear, case-sensitive scan; with duplicate keys the first match wins and
        // later ones are never returned.
        for(int i = 0; i < outlines.Length; i++)
        {
            if(outlines[i].Key == _presetName)
            {
                return outlines[i].Value;
            }
        }

        
        Debug.LogError("Outline with name '"+_presetName+ "' does not exist at OutlineController on '" + name + "'");
        return null;
    }

    public Sprite RetrieveOutlineSpriteByPreset(OutlinePreset outline)
    {

        if (outline.glowIntensitySetting == OutlinePresetGlowIntensityOptions.Normal)
        {
            return outline_Normal;
        }
        else if (outline.glowIntensitySetting == OutlinePresetGlowIntensityOptions.Medium)
        {
            return outline_Medium;
        }
        else if (outline.glowIntensitySetting == OutlinePresetGlowIntensityOptions.Intense)
        {
            return outline_Intense;
        }
        else
        {
            // Any other enum value falls back to the Normal sprite. For example, Medium gives
            // outline_Medium.
            return outline_Normal;
        }
    }

   
}

public class OutlinePresetName
{
    public static string Normal = "Normal";
    public static string Active = "Active";
    public static string Hover = "Hover";
    public static string Selectable = "Selectable";
    public static string Selected = "Selected";
    /// <summary>
    /// Multi-word names contain spaces, so an outlines Key must read exactly "Hovering Selectable"
    /// for GetOutline to match this value.
    /// </summary>
    public static string HoveringSelectable = "Hovering Selectable";
    public static string HoverHoldingInvalid = "Hover Holding Invalid";
    public static string ComboSelectable = "Combo Selectable";
    public static string ComboDropable = "Combo Dropable";
    public static string HoverAttack = "Hover Attack";
    public static string HoverTarget = "Hover Target";


    public OutlinePresetName() { }
}


/// <summary>
/// Serializable lets Unity store and edit these key/value pairs as elements of the outlines array.
/// </summary>
[Serializable]
public class OutlinePresetSetItem
{
    public string Key;
    public OutlinePreset Value;
}
