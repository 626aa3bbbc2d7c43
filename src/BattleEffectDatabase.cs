/*
 * Holds two sprite-flash renderers and provides static helpers that take pooled number popups,
 * move them to a world position and return their component.
 */
using UnityEngine;

public class BattleEffectDatabase : MonoBehaviour
{
    public SpriteFlashRenderer slotSpriteFlash;
    public SpriteFlashRenderer cardSpriteFlash;

    
    /// <summary>
    /// Static, so it needs no instance, but RBBattlefieldView.poolManager must already be set. The
    /// string key selects which pooled object is retrieved.
    /// </summary>
    public static FloatNumber InstantiateFloatNumber(Vector3 position)
    {
        GameObject floatNumber = RBBattlefieldView.poolManager.retrievePoolInstance("FloatNumber").gameObject;
        
        floatNumber.transform.position = position;
        return floatNumber.GetComponent<FloatNumber>();
    }

    public static ScaleNumber InstantiateScaleNumber(Vector3 position)
    {
        GameObject scaleNumber = RBBattlefieldView.poolManager.retrievePoolInstance("ScaleNumber").gameObject;
        scaleNumber.transform.position = position;
        return scaleNumber.GetComponent<ScaleNumber>();
    }
}
