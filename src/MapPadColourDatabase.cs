/*
 * Holds inspector-set pad colours for each arena map and a colour setting for when a robot is
 * killed, and maps a HexMapId to its colour.
 */
using System;
using UnityEngine;

public class MapPadColourDatabase : MonoSingleton<MapPadColourDatabase> {

    /// <summary>
    /// ColorUsage(false) hides the alpha channel in the Unity colour picker.
    /// </summary>
    [ColorUsage(false)] public Color tutorial;
    [ColorUsage(false)] public Color lunar;
    [ColorUsage(false)] public Color underwater;
    [ColorUsage(false)] public Color desert;
    [ColorUsage(false)] public Color jungle;
    [ColorUsage(false)] public Color ice;

    public PadColourOverTime robotKilled;

    /// <summary>
    /// None gives white, and any HexMapId not listed here throws ArgumentOutOfRangeException.
    /// </summary>
    public Color GetColourForMapId(HexMapId mapId)
    {
        switch (mapId)
        {
            case HexMapId.Tutorial:
                return tutorial;
            case HexMapId.Jungle:
                return jungle;
            case HexMapId.Ice:
                return ice;
            case HexMapId.Desert:
                return desert;
            case HexMapId.Lunar:
                return lunar;
            case HexMapId.UnderWater:
                return underwater;
            case HexMapId.None:
                return Color.white;
            default:
                throw new ArgumentOutOfRangeException("mapId", mapId, null);
        }
    }
}
