/*
 * A move that merges two action cards from the player's hand into one combo card supplied by the
 * combo manager. It is valid only when both cards are present and the manager reports that they
 * can be comboed; too little energy adds an invalid reason. Applying it replaces the two cards
 * with the result at the index where the target card was shown, and plays sound and floating
 * numbers. For a local human player it also updates the saved combo count, analytics, achievements
 * and stats, then broadcasts the combo on the message bus.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RBComboMove: RBMove
{
    public RBActionCard fromCard;
    public RBActionCard toCard;

	public RBComboMove(RBPlayerController player, RBActionCard fromCard, RBActionCard toCard, int energyCost, float weighting = 1f)
		:base (player, energyCost, weighting)
	{
        chainMoveType = ChainMoveType.Combo;
        this.fromCard = fromCard;
        this.toCard = toCard;
	}

	public override string DebugInfo 
	{
		get 
		{
			return "COMBO - FROM CARD: " + fromCard + ", TO CARD: " + toCard + " - Weight: " + weight;
		}
	}
		
	protected override bool GetValidState() 
	{
		bool validState = base.GetValidState();

        if(fromCard == null || toCard == null)
        {
            validState = false;
        }

        // Each check can only clear the flag, never set it, so failing either one is enough to
        // make the move invalid.
        if (RBComboManager.CanBeComboed(fromCard, toCard) == false)
        {
            validState = false;
        }

		return validState;
	}

	protected override void CreateInvalidReasons() 
	{
		if(player.model.Energy < energyCost)
        {
            invalidReasons.Add(new RBMoveError(5, "Comboing costs " + energyCost + "."));
        }

		base.CreateInvalidReasons();
	}

	public override void ApplyMove() 
	{ 
        // The hand is rebuilt and the combo broadcast before DispatchOnEnd. The platform
        // achievement and stat updates follow the end dispatch.
        ApplyActionComboMove();
        DispatchOnEnd(); 

		if(player.IsAI == false && player.IsLocal)
		{    
			PlatformManager.Instance.UpdateAchievementProgress(Achievements.ComboMaster, 1, player.model);
            PlatformManager.Instance.UpdateStatValue("Combos", 1, true, player.model);
		}
    }

    private void ApplyActionComboMove()
    {
        RBActionCard currentCard = fromCard;
        RBActionCard movedCard = toCard;

        int currentCardFuelValue  = 0;
        int movedCardFuelValue = 0;

        // Through its out parameters, the manager also reports fuel values tied to the two source
        // cards. Only currentCardFuelValue is used below, to decide whether to show an extra-fuel
        // number.
        RBActionCard comboActionCard = RBComboManager.RetrieveComboActionCard(player.model.robot, currentCard, movedCard, out movedCardFuelValue,
			out currentCardFuelValue);

        // The target index is read from toCard's on-screen x position before either card is
        // removed, so the combo card lands where that card was displayed.
        int moveToCardSlotIndex = player.model.hand.RetrieveIndexByPosition(movedCard.viewTransform.position.x);

		bool removedCurrentCardSuccess = player.model.hand.actionCards.RemoveCard(currentCard);
        bool removedMovedCardSuccess = player.model.hand.actionCards.RemoveCard(movedCard);

        player.model.hand.actionCards.AddCardAtIndex(comboActionCard, moveToCardSlotIndex);

        comboActionCard.SetCardBackVisible(player.isHandHidden);
        comboActionCard.Combo();

        MonoSingleton<AudioManager>.Instance.PlaySFX(MonoSingleton<AudioDatabase>.Instance.ComboAction,
            MonoSingleton<AudioDatabase>.Instance.ComboActionLevel);
		
		Vector3 floatNumberPosition = toCard.viewTransform.position + (Vector3.up * 1f);

		FloatNumber comboFloatNumber = BattleEffectDatabase.InstantiateFloatNumber(floatNumberPosition);
		comboFloatNumber.SetMessage(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_combo").ToUpper(), 0.75f);

        // A positive fuel value shows a delayed +N number over the new card. Energy and damage
        // results also show +1. Both coroutines run on the shared proxy object.
        if (currentCardFuelValue > 0)
        {
            MonoSingleton<MonoBehaviourProxy>.Instance.StartCoroutine(ShowExtraFuelFloatNumber(comboActionCard, currentCardFuelValue));
        }

        if (comboActionCard.IsEnergyCard() || comboActionCard.IsDamageCard())
        {
            MonoSingleton<MonoBehaviourProxy>.Instance.StartCoroutine(ShowExtraFuelFloatNumber(comboActionCard, 1));
        }

		if(player.IsAI == false && player.IsLocal)
		{ 
			// The saved combo count is read, incremented and written back, so it grows by one for
			// each combo a local human player applies.
			int comboCount = GameSaveManager.RetrieveIntValue(GameSaveDataId.comboCount); 

			Debug.Log("***** UPDATING COMBO COUNT TO ****" + (comboCount + 1));

			GameSaveManager.StoreIntValue(GameSaveDataId.comboCount, comboCount + 1);

            AnalyticsEventManager.SendEvent(EventId.CompleteCombo, 
				EventParameterId.FromToken, fromCard.cardType.ToString(),
				EventParameterId.ToToken, toCard.cardType.ToString(),
				EventParameterId.ResultToken, comboActionCard.cardType.ToString());
		}

        RBMessageBus.DispatchOnActionCardComboed(player.model, comboActionCard);
    }

    /// <summary>
    /// Waits half a second, then spawns a floating number with extraFuelValue 0.75 units above the
    /// card's position at that moment, so it follows where the card has moved.
    /// </summary>
    IEnumerator ShowExtraFuelFloatNumber(RBActionCard actionCard, int extraFuelValue)
    {
        yield return new WaitForSeconds(0.5f);

		Vector3 numberPosition = actionCard.viewTransform.position + (Vector3.up * 0.75f);

		FloatNumber riser = BattleEffectDatabase.InstantiateFloatNumber(numberPosition);
        riser.Init(extraFuelValue);
    }
}
