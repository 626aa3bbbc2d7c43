/*
 * Asset holding lists of hex prefabs for each terrain category, set in the editor, plus one hex
 * effect prefab and one run dust effect prefab.
 */
using System.Collections.Generic;
using UnityEngine;

public class HexMapProperties : ScriptableObject
{
    public List<GameObject> hex_Low1;

    public List<GameObject> hex_Low2;

    public List<GameObject> hex_Medium;

    public List<GameObject> hex_High;

    public List<GameObject> hex_Sea;

    public List<GameObject> hex_Shop;

    public List<GameObject> hex_Fence;

    public List<GameObject> hex_Wall;

    public List<GameObject> hex_Bridge;

    public GameObject hex_FX;

    public GameObject runDustFX;
}
