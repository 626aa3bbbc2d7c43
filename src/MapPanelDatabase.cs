/*
 * Holds inspector-assigned prefab references for map, arena, narrative, tournament and unlock
 * pop-up views. It has no methods, so callers read these fields directly, and any field left
 * unassigned stays null.
 */
using UnityEngine;

public class MapPanelDatabase : UnityEngine.MonoBehaviour {
    
    public RBTreasurePopUpUIView treasurePopUpUIViewPrefab;
    public MapNarrativeUIView narrativePopUpUIViewPrefab;
    public RMArenaIntroUIView arenaIntroUIViewPrefab;
    public RMArenaDialogueUIView arenaDialogueUIViewPrefab;
    public RMChooseArenaUIView mapIntroUIViewPrefab;
    public MapWinUIView mapWinUIViewPrefab;
    public MapLoseUIView mapLoseUIViewPrefab;
    public TournamentEndUIView tournamentEndUIViewPrefab;
    public UnlockedArenaUIView unlockedArenaUIViewPrefab;
    public UnlockedAugmentUIView unlockedAugmentUIViewPrefab;
    public UnlockedHazardUIView unlockedHazardUIViewPrefab;
    public UnlockedSpecialBoostUIView unlockedSpecialBoostUIViewPrefab;
	public NewArchEnemyUIView newArchEnemyUIViewPrefab;
}
