/*
 * Scene controller for the loading screen that skips the disconnected-gamepad check and, when the
 * loading state carries a card, shows it without a skip button.
 */
using UnityEngine;
using CustomUI;
using TMPro;

using InControl;
using I2.Loc;

public class RLoadingScene : BaseSceneController
{
    public RLoadingUIView loadingUIView;

    protected override bool hasToCheckForDisconnectedGamepads
    {
        get
        {
            return false;
        }
    }


    public override void Init(RGameState gameState)
    {
        base.Init(gameState);

        // Init must be given an RLoadingState; any other RGameState makes this cast throw.
        RLoadingState loadingState = (RLoadingState)gameState;

        if (loadingState.actionCardToShow != null)
            loadingUIView.Show(loadingState.actionCardToShow, false);
    }

    public override void Begin()
    {

        Debug.Log("Begin Loading");
        base.Begin();
    }

    public override void Die()
    {
        Debug.Log("Die Loading");

        base.Die();
    }
}
