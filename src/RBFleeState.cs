/*
 * Asks the player to confirm leaving the battle for a fixed cost of 1000, shown in the prompt. Yes
 * sends a gold-spend analytics event and updates robot properties from the battle. It then hands
 * the first non-AI player's user to FleeToMapState. No restores the cursor, hides the pop-up and
 * returns to RBPlayState.
 */
using UnityEngine;

public class RBFleeState : RBState
{
    public override void Enter()
    {
        context.scene.controller.cursor.SetActive(false);
        ShowWarningMessage();
        
        base.Enter();
    }
    
    private void ShowWarningMessage()
    {
        string warningTitle = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_warning_flee_battle");
        // The 1000 replaces #money before the text is uppercased; the same amount is reported to
        // analytics on Yes.
        warningTitle = MonoSingleton<LocalizedTextDatabase>.Instance.ToUpper(warningTitle.Replace("#money", 1000.ToString()));
        
        context.scene.view.view.uiPanels.yesNoPopUpView.Show(warningTitle, OnYesButtonClick, OnNoButtonClick);
    }
    
    private void OnYesButtonClick()
    {
        AnalyticsEventManager.SendEvent(EventId.SpendGold,
            EventParameterId.Value, 1000,
            EventParameterId.Source, EventParameterValue.SourceBuyFlee);
        
        UpdateRobotPropertiesFromBattle();

        context.scene.State.FleeToMapState(context.scene.model.playerManager.nonAIPlayers[0].Controller.user);
    }
    
    private void OnNoButtonClick()
    {
        context.scene.controller.cursor.SetActive(true);
        context.scene.view.view.uiPanels.yesNoPopUpView.Hide();
        context.StateMachine.ChangeState("RBPlayState");
    }
}
