/*
 * String names of layers and sprite layers, kept in one place for lookups.
 */
using UnityEngine;

public class LayerName {
    public static string Card = "Card";
    public static string BattleForeground = "BattleForeground";
}

public class SpriteLayerName {
    public static string Default = "Default";
    public static string Cursor = "Cursor";
}
