/*
 * Holds Inspector-assigned prefab references for menu views. Each is typed as its view component
 * rather than GameObject, so a caller can pass it to Instantiate and get that component back. The
 * class has no logic.
 */
using UnityEngine;

public class TitleUIMenuDatabase : MonoBehaviour
{
    public TournamentSelectMenuUIView tournamentSelectMenuUIPrefab;

    public QuickBattleSelectMenuUIView quickBattleSelectMenuUIPrefab;
    public QuickBattleSelectRobotUIView quickBattleSelectRobotUIPrefab;

    
    public RobotSelectUIView robotSelectUIPrefab;

    public MultiplayerSelectRobotUIView multiplayerSetUpUIPrefab;
    public SelectMultiplayerGameModeUIView selectMultiplayerGameModeUIPrefab;

    public RBOnlineSelectFriendUIView onlineSelectFriendUIPrefab;

    public RBOnlineNewSeasonUIView onlineNewSeasonUIViewPrefab;

    public OptionsMenuUIView optionsMenuUIPrefab;
    public RTLeaderboardUIView leaderboardUIPrefab;


    public RTSelectDifficultyUIView selectDifficultyUIPrefab;

    public DeckInfoPanelUIView deckInfoPanelUIPrefab;
 
}
