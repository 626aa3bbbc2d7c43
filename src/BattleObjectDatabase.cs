/*
 * Stores Inspector references to battle and map prefabs, views, effects, target arrows, dock
 * slots, a card button and vibration settings; it has no methods of its own.
 */
using UnityEngine;

/// <summary>
/// Renaming a public field discards its serialized Inspector assignment, which leaves that
/// reference null in existing scenes and prefabs.
/// </summary>
public class BattleObjectDatabase : MonoBehaviour
{
    public RBCursor cursor;
    public RBRobotSlotView robotSlot;
    public RBBattlefieldView battlefield;
    public RBDockView dock;
    public GameObject networkManagerPrefab;
    
    [Header("CURSOR")]
    public GameObject gamePadCursor;

    /// <summary>
    /// Three separate prefab references are kept here; assigning one leaves the others unassigned.
    /// </summary>
    [Header("FLOAT NUMBER")]
    public GameObject floatNumber;
    public GameObject floatNumber_Map;
    public GameObject floatNumber_UI;

    [Header("SCALE NUMBER")]
    public GameObject scaleNumber;
        
    [Header("MAP FX")]
    public GameObject whirlwindFX;

    [Header("BATTLE FX")]    
    public GameObject harmonyFX;
    public GameObject boostKillerFX;
    public GameObject inverterBoostFX;
    public GameObject rewireBoostFX;
    public GameObject diversionBoostFX;
    public GameObject energyCardFX;
    public GameObject damageCardFX;
    public GameObject cashCardFX;
    public GameObject cashCardFX_v2;
    public GameObject circuitCompletedFX;
    public GameObject explosionFX;
    public GameObject robotHitExplosion;
    public GameObject robotDeathExplosion;
    
    public GameObject mapSpeechBubble;
    public GameObject battleSpeechBubble;
    
    /// <summary>
    /// Valid and invalid targets use separate renderer references, so each must be assigned on its
    /// own.
    /// </summary>
    [Header("ATTACK ARROWS")]
    public TargetArrowRenderer validAttackArrowTargetRenderer;
    public TargetArrowRenderer invalidAttackArrowTargetRenderer;
    
    
    [Header("DOCK CARD SLOTS")]
    public DockLayoutSlotView dockLayoutFuelCardSlotView;
    public DockLayoutSlotView dockLayoutActionCardSlotView;

    [Header("CARD BUTTONS")]
    public RBPaidNewActionCardButtonManager paidNewActionCardButton;
    
    [Header("VIBRATION SETTINGS")]
    public PadVibrationSettings mapRobotDies;
}
