/*
 * Pre-battle versus intro. On entry it picks the two robots, sends a start-battle analytics event
 * and hides the robots' slots. It creates the versus UI, fills it with the arena, robots,
 * multiplayer names and a battle counter, then starts the platform's multiplayer round. When the
 * UI ends, offline play switches to RBIntroState. Online play marks the local player ready and
 * polls every 0.25 s until both controllers are ready, skipping the switch if a server disconnect
 * is detected.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RBVSState : RBState 
{
    public RBBattleIntroVSUIView battleIntroVSUIView;
    
    private RBRobot p1Robot;
    private RBRobot p2Robot;
    
    private RBOnlineUserController p1UserController;
    private RBOnlineUserController p2UserController;
    
    public override void Enter()
    {
        RBPlayerManager playerManager = context.scene.model.playerManager;
        List<RBRobot> AIPlayers = playerManager.AIPlayers;
        
        // With an AI present, the first non-AI robot is player one and the first AI robot player
        // two; otherwise the first two entries of Players are used in order.
        if(AIPlayers.Count > 0)
        {
            p1Robot = playerManager.nonAIPlayers[0];
            p2Robot = AIPlayers[0];
        }
        else
        {
            p1Robot = context.scene.model.playerManager.Players[0];
            p2Robot = context.scene.model.playerManager.Players[1];
        }

        SendEventList();
        
        p1Robot.SetSlotVisibility(false, !p1Robot.Controller.isBoostHidden);
        p2Robot.SetSlotVisibility(false, !p2Robot.Controller.isBoostHidden);
        
        // A new view is instantiated from the prefab on each entry; it is kept in the field so
        // Exit and OnVSUIEnd can reach it.
        battleIntroVSUIView = ObjectX.Instantiate<RBBattleIntroVSUIView>(MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase.battleIntroVSUIViewPrefab);
        battleIntroVSUIView.OnEnd += OnVSUIEnd;
        
        MapLocationProperties mapLocationProperties = MonoSingleton<RBAssetDatabase>.Instance.battleArenaDatabase.RetrieveLocationProperties(context.scene.game.battleConfig.mapId);
        
        // Stays empty outside multiplayer and quick battle.
        string battleIndexText = string.Empty;

        if(PersistentMonoSingleton<Main>.Instance.isMultiplayer)
        {
            // battleIndex is zero-based, so with numBattles 3 the first battle shows as 1 of 3.
            int battleIndex = context.scene.game.versusMatch.battleIndex + 1;
            int numBattles = context.scene.game.versusMatch.versusConfig.modeOption.numBattles;

            battleIndexText = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_battle_pause_title");
            battleIndexText = battleIndexText.Replace("#current", battleIndex.ToString());
            battleIndexText = battleIndexText.Replace("#max", numBattles.ToString());
        }
        else if(PersistentMonoSingleton<Main>.Instance.IsQuickBattle)
        {
            // A quick battle always reads 1 of 1.
            battleIndexText = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_battle_pause_title");
            battleIndexText = battleIndexText.Replace("#current", "1");
            battleIndexText = battleIndexText.Replace("#max", "1");
        }
        
        // Names are filled only in multiplayer, from the first two entries of the battle config's
        // turn order.
        string p1Name = string.Empty;
        string p2Name = string.Empty;
        
        if(PersistentMonoSingleton<Main>.Instance.isMultiplayer)
        {
            BattleConfig battleConfig = context.scene.game.battleConfig;

            p1Name = battleConfig.turnOrder[0].Name;
            p2Name = battleConfig.turnOrder[1].Name;
        }
        
        battleIntroVSUIView.Init(mapLocationProperties, p1Robot, p2Robot, p1Name, p2Name, battleIndexText);
        
        PersistentMonoSingleton<PlatformManager>.Instance.StartMultiplayerRound();
        
        base.Enter();
    }

    public override void Exit()
    {
        // Exit unsubscribes only when a view exists; OnVSUIEnd may already have removed the
        // handler.
        if(battleIntroVSUIView != null)
        {
            battleIntroVSUIView.OnEnd -= OnVSUIEnd;
        }
        
        base.Exit();
    }

    private void SendEventList()
    {
        //Analytics: Determine if its a multiplayer (vs) or tournament battle and send specific events/params.
        if (PersistentMonoSingleton<Main>.Instance.isMultiplayer)
        {
            int numBattles = context.scene.game.versusMatch.versusConfig.modeOption.numBattles;
            // The analytics count is sent zero-based, unlike the +1 used for display.
            int battleIndex = context.scene.game.versusMatch.battleIndex;
            AnalyticsEventManager.SendEvent(EventId.StartMPBattle, EventParameterId.NoBattles, numBattles, EventParameterId.BattleCount, battleIndex);
        }
        else
        {
            // Tournament and arena ids are built as strings such as T2 and T2_A1 from the
            // tournament index and current arena index.
            string currentTournament = "T" + PersistentMonoSingleton<Main>.Instance.currentTournament.tournamentData.index;
            string currentARena = currentTournament + "_A" + PersistentMonoSingleton<Main>.Instance.currentTournament.currentArenaIndex;
            
            Dictionary<string, object> eventDic = new Dictionary<string, object>();
            eventDic.Add(EventParameterId.BattleCount, PersistentMonoSingleton<Main>.Instance.currentBattleIndex);
            eventDic.Add(EventParameterId.ArenaBattleNo, PersistentMonoSingleton<Main>.Instance.currentTournament.currentArenaBattleIndex);
            eventDic.Add(EventParameterId.TournamentIndex, currentTournament);
            eventDic.Add(EventParameterId.ArenaIndex, currentARena);
            
            AnalyticsEventManager.SendEvent(EventId.StartBattle, eventDic);
        }
    }

    private void OnVSUIEnd()
    {
        // The handler unsubscribes itself, so it runs once; the view is hidden, not destroyed.
        battleIntroVSUIView.OnEnd -= OnVSUIEnd;
        
        battleIntroVSUIView.gameObject.SetActive(false);
        
        if(PersistentMonoSingleton<Main>.Instance.isOnline)
        {
            // Online, both robots' controllers are cast to RBOnlineUserController so their ready
            // flags can be polled.
            p1UserController = (RBOnlineUserController)p1Robot.Controller;
            p2UserController = (RBOnlineUserController)p2Robot.Controller;
            
            p1UserController.SetReadyForBattle();
            
            MonoSingleton<MonoBehaviourProxy>.Instance.StartCoroutine(CheckIsOpponentReady());
        }
        else
        {
            ChangeToIntroState();
        }
    }
    
    private IEnumerator CheckIsOpponentReady()
    {
        bool hasOpponentDisconnected = false;
        // Loops until both controllers report ready, checking each pass for a server disconnect
        // that breaks out early.
        while(!p1UserController.IsReadyForBattle || !p2UserController.IsReadyForBattle)
        {
            if(context.scene.game.BattleState.CheckDisconnectedFromServer())
            {
                hasOpponentDisconnected = true;
                break;
            }
            
            yield return new WaitForSeconds(0.25f);
        }

        // After a disconnect the intro switch is skipped and the state stays as it is here.
        if(!hasOpponentDisconnected)
        {
            ChangeToIntroState();
        }
    }
    
    private void ChangeToIntroState()
    {
        context.StateMachine.ChangeState("RBIntroState");
    }
}
