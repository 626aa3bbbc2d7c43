/*
 * A move that cashes in a fueled cash card from the hand. It is valid when the base check passes
 * and the card is fueled; an unfueled card and too little energy each add an invalid reason.
 * Applying it adds the card's cash to the player's total and removes the card from the hand. It
 * may unlock an achievement, triggers an equipped free-cash augment, plays sound and an effect at
 * the target robot, sends analytics and ends the move.
 */
using UnityEngine;

public class RBInitiateCashMove : RBMove
{
    public RBRobot targetRobot;
    public RBCashCard cashCard;

    public RBInitiateCashMove(RBPlayerController player, RBRobot targetRobot, RBCashCard cashCard, int energyCost, float weighting = 1f)
        : base(player, energyCost, weighting)
    {
        chainMoveType = ChainMoveType.Cash;
        this.targetRobot = targetRobot;
        this.cashCard = cashCard;
    }

    public override string DebugInfo
    {
        get
        {
            int fuelValue = 0;

            if (cashCard.IsFueled())
            {
                fuelValue = cashCard.GetFuelValue();
            }

            return "CASH - PLAYER: " + player.model.robot.Character.Name + ", CARD: " + cashCard + " - Weight: " + weight;
        }
    }

    protected override bool GetValidState()
    {
        return base.GetValidState() &&
            cashCard.Fueled;
    }

    protected override void CreateInvalidReasons()
    {
        if (!cashCard.Fueled)
        {
            invalidReasons.Add(new RBMoveError(5, "Actions must be fueled before they can be played."));
        }

        if (player.model.Energy < energyCost)
        {
            invalidReasons.Add(new RBMoveError(1, "Cashing costs " + energyCost));
        }

        base.CreateInvalidReasons();
    }

    public override void ApplyMove()
    {
        // The cash value is read once, before the card leaves the hand. Both the added total and
        // the achievement check use this same value.
        int cashValue = cashCard.RetrieveCash();

        player.model.AddCashTokenCash(cashValue);
        player.model.hand.RemoveCard(cashCard);

        // The comparison is inclusive, so a value exactly equal to the achievement's threshold
        // unlocks it.
        if(cashValue >= Achievements.MegaBling.value)
		{
            PersistentMonoSingleton<PlatformManager>.Instance.UnlockAchievement(Achievements.MegaBling, player.model);
        }

		if(player.model.robot.augmentManager.HasEquippedAugmentById(AugmentId.FreeCash))
		{
			AugmentModel augmentModel = player.model.robot.augmentManager.RetrieveEquippedAugment(AugmentId.FreeCash);
			augmentModel.Activate();
		}

        MonoSingleton<AudioManager>.Instance.PlaySFX(MonoSingleton<AudioDatabase>.Instance.UseCashToken,
            MonoSingleton<AudioDatabase>.Instance.UseCashTokenLevel);

        GameObject fxObj = GameObject.Instantiate(MonoSingleton<RAssetDatabase>.Instance.battleObjectDatabase.cashCardFX);
        // The effect is placed at the target robot's position, moved 2.5 units toward negative z.
        fxObj.transform.position = targetRobot.viewTransform.position.AddZ(-2.5f);

		AnalyticsEventManager.SendEvent(EventId.UseToken, EventParameterId.TokenId, cashCard.cardType.ToString());
		
		DispatchOnEnd();
    }
}
