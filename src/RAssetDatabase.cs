/*
 * Groups Inspector-assigned references to other databases and UI prefabs into MonoSingleton
 * components and a panel database. None of these types contains logic; each only supplies objects
 * that are set in the editor.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

using RRUI;

public class RAssetDatabase : MonoSingleton<RAssetDatabase>
{
    [Header("CARDS AND AUGMENTS")]
    public AugmentViewDatabase augmentViewDatabase;
    
    [Header("GAMEPAD")]
    public GamePadIconDatabase gamePadIconDatabase;

    [Header("BATTLE")]
    public BattleObjectDatabase battleObjectDatabase;
    public BattlePanelDatabase battlePanelDatabase;

    [Header("MAP")]
    public HexPropertiesDatabase hexPropertiesDatabase;

    [Header("PANELS")]    
    public RPanelDatabase panelDatabase;

}

public class RBAssetDatabase : MonoSingleton<RBAssetDatabase>
{
    public CardViewDatabase cardViewDatabase;
    public BattleEffectDatabase battleEffectDatabase;
    public BattleArenaDatabase battleArenaDatabase;
}

public class RMAssetDatabase : MonoSingleton<RMAssetDatabase>
{
    public MapViewDatabase mapViewDatabase;
    public MapPanelDatabase mapPanelDatabase;
}

/// <summary>
/// Serializable so it can be edited in the Inspector as a field of RPanelDatabase; it holds a
/// duration, a Vector2 size increase and an AnimationCurve, with no logic of its own.
/// </summary>
[System.Serializable]
public class CursorScale
{
    public float Time;
    public Vector2 SizeIncrease;
    public AnimationCurve Curve;
}

public class RPanelDatabase : MonoBehaviour {
    public UnlockedUIView unlockedUIView;

    public UnlockedTagUIView unlockedTagUIView;
    public UnlockedRobotUIView unlockedRobotUIViewPrefab;

    public GameCompleteUIView gameCompleteUIViewPrefab;

    public RCustomizePanelAugmentInfo customizePanelAugmentInfoPrefab;

    public RTSelectAugmentListUIView selectAugmentListUIViewPrefab;

    public CursorScale CursorScale;
}
