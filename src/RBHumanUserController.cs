/*
 * Controller for a local human player: it turns on cursor, mulligan, new-card pop-up, pause and
 * turn timer, and draws the turn's action card straight into the hand.
 */
using CardGame;

public class RBHumanUserController : RBPlayerController
{
	public RBHumanUserController(RBScene battleScene, RUser player, RBRobot model, bool isHandHidden, bool isBoostHidden) : base(battleScene, player, model, isHandHidden, isBoostHidden)
	{
	}

    public override bool IsAI
    {
        get { return false; }
    }

    public override bool CanUseCursor
    {
        get { return true; }
    }

    public override bool CanUseMulligan
    {
        get { return true; }
    }

    public override bool CanShowNewCardPopUp
    {
        get { return true; }
    }

    public override bool HasPauseActive
    {
        get { return true; }
    }

	public override bool HasToUpdateTurnTimer
	{
		get { return true; }
	}

	public override void DrawTurnActionCard()
	{
		var card = this.model.actionDeck.DrawForTurnStart();
		UnityEngine.Debug.Log("RBPlayerController DrawActionCard "+card.Name);
		// The drawn card is added with 0 as the second argument, which the online controller uses
		// to pass a card's cost.
		this.model.hand.AddCard(card, 0);
	}
}
