/*
 * Picks the local two-player game mode. When exactly one local mode is unlocked, Enter skips the
 * menu and selects a mode straight away; otherwise it shows the mode menu. Either route goes
 * through HandleOnMPModeSelected, which stores the option in a new VersusMatch on the game and
 * moves to local robot selection. Back returns to the title menu.
 */
using UnityEngine;

public class RT2PLocalSelectModeState : RTState
{
	private SelectMultiplayerGameModeUIView mpModeOptionUIView;

	public RT2PLocalSelectModeState()
	{
	}
	
	public override void Enter()
	{
        base.Enter();

		if(MPGameModeDatabase.nUnlockeLocalMPGameModes == 1)
		{
			// No menu exists in this path, so the view field stays null, and the null checks in
			// HandleOnMPModeSelected rely on that. The mode id is taken from the first entry of
			// the online active mode list.
			string modeId = MPGameModeDatabase.activeGameModesOnline[0].id;
			MPModeOption modeOption = MPModeOption.RetrieveModeOptionByModeId(modeId);
			HandleOnMPModeSelected(modeOption);
		}
		else
		{
        	ShowMPModeOptionUI();
		}
		// In the single-mode path this runs after the selection handler, so presence is set after
		// the state change has been requested.
		PersistentMonoSingleton<PlatformManager>.Instance.SetPresenceStatus(PlatformManager.PresenceStatus.Local2P);
	}

	public override void Exit()
	{
		if(mpModeOptionUIView != null)
		{
			mpModeOptionUIView.OnGameModeSelected -= HandleOnMPModeSelected;
			mpModeOptionUIView.OnBack -= HandleOnMPModeBack;
			GameObject.Destroy(mpModeOptionUIView.gameObject);
			mpModeOptionUIView = null;
		}
        base.Exit();
    }

	private void ShowMPModeOptionUI()
	{
        mpModeOptionUIView = UIMenu.IntantiateUIMenu<SelectMultiplayerGameModeUIView>(
            MonoSingleton<RTAssetDatabase>.Instance.titleUIMenuDatabase.selectMultiplayerGameModeUIPrefab);
        mpModeOptionUIView.Init();
        
        //local profile not required to connect (choose robot directely)
        mpModeOptionUIView.Connect();

        mpModeOptionUIView.OnGameModeSelected += HandleOnMPModeSelected;
        mpModeOptionUIView.OnBack += HandleOnMPModeBack;
	}
	
	private void HandleOnMPModeSelected(MPModeOption optionSet)
	{
		if(mpModeOptionUIView != null)
		{
			mpModeOptionUIView.OnGameModeSelected -= HandleOnMPModeSelected;
			mpModeOptionUIView.OnBack -= HandleOnMPModeBack;
		}
		
		VersusConfig versusConfig = new VersusConfig();
		versusConfig.modeOption = optionSet;

		context.scene.game.versusMatch = new VersusMatch();
		context.scene.game.versusMatch.versusConfig = versusConfig;
		
		if(mpModeOptionUIView != null)
		{
			GameObject.Destroy(mpModeOptionUIView.gameObject);
		}
		context.stateMachine.ChangeState(typeof( RT2PLocalSelectRobotState ).Name);
		
		AnalyticsEventManager.SendEvent(EventId.ChooseModeLocal);
	}
	
	private void HandleOnMPModeBack()
	{
		mpModeOptionUIView.OnGameModeSelected -= HandleOnMPModeSelected;
		mpModeOptionUIView.OnBack -= HandleOnMPModeBack;
		
		GameObject.Destroy(mpModeOptionUIView.gameObject);
		context.stateMachine.ChangeState(typeof( RTTitleMenuState ).Name);
	}
}
