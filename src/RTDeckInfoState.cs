/*
 * Shows the deck info panel on entry and returns to the title menu when the panel raises OnBack.
 * The panel is created, subscribed and torn down within this state.
 */
using UnityEngine;

public class RTDeckInfoState : RTState
{
    DeckInfoPanelUIView deckInfoPanelUIView;

    public RTDeckInfoState()
    {

    }

    // The state machine automatically calls this upon entering the state.
    public override void Enter()
    {
        base.Enter();

        ShowDeckInfoPanelUI();
    }

    // The state machine automatically calls this upon exiting the state.
    public override void Exit()
    {
        // Leaving the state by any other route still unhooks and destroys the panel. Clearing the
        // field keeps a later Exit from touching it again.
        if (deckInfoPanelUIView != null)
        {
            deckInfoPanelUIView.OnBack -= HandleOnBack;
            Object.Destroy(deckInfoPanelUIView.gameObject);
            deckInfoPanelUIView = null;
        }       

        base.Exit();
    }

    void ShowDeckInfoPanelUI()
    {
        deckInfoPanelUIView = UIMenu.IntantiateUIMenu<DeckInfoPanelUIView>(MonoSingleton<RTAssetDatabase>.Instance.titleUIMenuDatabase.deckInfoPanelUIPrefab);
        deckInfoPanelUIView.Show();
        deckInfoPanelUIView.OnBack += HandleOnBack;
    }

    void HandleOnBack()
    {
        // The handler is unhooked before destruction so the panel can no longer call back into
        // this state.
        deckInfoPanelUIView.OnBack -= HandleOnBack;
        Object.Destroy(deckInfoPanelUIView.gameObject);
        context.stateMachine.ChangeState("RTTitleMenuState");
    }
}
