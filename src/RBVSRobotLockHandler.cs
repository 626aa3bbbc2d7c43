/*
 * Sets the _UsePixelColor shader float on every child sprite, inactive ones included: 1 when
 * locked, 0 otherwise.
 */
using UnityEngine;

public class RBVSRobotLockHandler : MonoBehaviour
{
    public void UpdateSpriteMaterial(bool isLocked)
    {
        SpriteRenderer[] srs = GetComponentsInChildren<SpriteRenderer>(true);
        for (int i = 0; i < srs.Length; i++)
        {
            srs[i].material.SetFloat("_UsePixelColor", isLocked ? 1 : 0);
        }
    }
}
