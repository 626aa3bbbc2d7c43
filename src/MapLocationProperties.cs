/*
 * Asset grouping location prefabs for grass, forest, mountain, sea and bridge, together with a
 * main color and the attack screen effect and background.
 */
using UnityEngine;

public class MapLocationProperties : ScriptableObject
{
    public GameObject location_Grass;

    public GameObject location_Forest;

    public GameObject location_Mountain;

    public GameObject location_Sea;

    public GameObject location_Bridge;

    public Color mainColor;

    public GameObject attackScreenFX;

    public Sprite attackScreenBackground;
}
