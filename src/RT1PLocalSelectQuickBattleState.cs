/*
 * Shows the quick-battle selection menu on Enter and turns the player's choice into game setup.
 * Selecting a battle unhooks and destroys the menu, writes single-player quick-battle flags onto
 * Main.Instance, hands the chosen QuickBattleData to the quick-battle robot state and switches to
 * it. Back returns to the title menu state. Exit also unhooks and destroys the menu if the field
 * still holds it, so no route out of the state leaves the handlers attached.
 */
using UnityEngine;
#pragma warning disable 0219

public class RT1PLocalSelectQuickBattleState : RTState
{
    private QuickBattleSelectMenuUIView quickBattleSelectMenuUIView;

    public RT1PLocalSelectQuickBattleState()
    {

    }

	/// <summary>
	/// Presence is switched to quick battle each time the state is entered, after the menu has been
	/// built.
	/// </summary>
	public override void Enter()
	{
        base.Enter();
        ShowQuickBattleSelectMenuUI();
		PersistentMonoSingleton<PlatformManager>.Instance.SetPresenceStatus(PlatformManager.PresenceStatus.QuickBattle);
	}

	public override void Exit()
	{
		if(quickBattleSelectMenuUIView != null)
		{
			quickBattleSelectMenuUIView.OnQuickBattleSelected -= HandleOnQuickBattleSelected;
			quickBattleSelectMenuUIView.OnBack -= HandleOnBack;
         	GameObject.Destroy(quickBattleSelectMenuUIView.gameObject);
			quickBattleSelectMenuUIView = null;
		}
        base.Exit();
        
    }
    
    
    private void ShowQuickBattleSelectMenuUI()
    {
        quickBattleSelectMenuUIView = UIMenu.IntantiateUIMenu<QuickBattleSelectMenuUIView>(
            MonoSingleton<RTAssetDatabase>.Instance.titleUIMenuDatabase.quickBattleSelectMenuUIPrefab);
        quickBattleSelectMenuUIView.Show();
        
        // Handlers are attached after Show. Each handler removes both subscriptions before
        // destroying the view, so neither fires again for that view.
        quickBattleSelectMenuUIView.OnQuickBattleSelected += HandleOnQuickBattleSelected;
        quickBattleSelectMenuUIView.OnBack += HandleOnBack;
    }
    
    
	private void HandleOnQuickBattleSelected( QuickBattleData quickBattleData )
	{
        quickBattleSelectMenuUIView.OnQuickBattleSelected -= HandleOnQuickBattleSelected;
        quickBattleSelectMenuUIView.OnBack -= HandleOnBack;
        
        GameObject.Destroy(quickBattleSelectMenuUIView.gameObject);
		
		Main.Instance.currentGameMode = GameMode.QuickBattle;
		Main.Instance.currentQuickBattleData = quickBattleData;
        
		Main.Instance.useTutorial = false;
		Main.Instance.isMultiplayer = false;
		Main.Instance.isOnline = false;
		Main.Instance.isFriendBattle = false;
		Main.Instance.currentBattleIndex = GameSaveManager.RetrieveIntValue(GameSaveDataId.currentBattleIndex);
		
        // The robot state receives the data before ChangeState, so it is already set when that
        // state takes over.
        RT1PLocalSelectQuickBattleRobotState robotState = (RT1PLocalSelectQuickBattleRobotState)context.stateMachine.GetState(typeof( RT1PLocalSelectQuickBattleRobotState ).Name);
        robotState.quickBattleData = quickBattleData;
		context.stateMachine.ChangeState(typeof( RT1PLocalSelectQuickBattleRobotState ).Name);

		// The analytics tag is built from the stored data after the state change; for example, an
		// index of 3 gives "QB3".
		string quickBattleIndex = "QB" + Main.Instance.currentQuickBattleData.index;
		AnalyticsEventManager.SendEvent(EventId.StartQuickBattle, EventParameterId.QuickBattleIndex, quickBattleIndex );
	}
	
	
	private void HandleOnBack()
	{
        quickBattleSelectMenuUIView.OnQuickBattleSelected -= HandleOnQuickBattleSelected;
        quickBattleSelectMenuUIView.OnBack -= HandleOnBack;
        
        GameObject.Destroy(quickBattleSelectMenuUIView.gameObject);
        
		context.stateMachine.ChangeState(typeof( RTTitleMenuState ).Name);
	}
}
