/*
 * Wraps two RBPoolDeck instances: one deals action cards, the other deals fuel cards. The fuel
 * cards fill the fuel slot of fuel action cards handed out by Draw, DrawStandardBoost and
 * DrawByType. Draw and its turn-start and mulligan variants take cards from the action pool,
 * redraw past unwanted cards, then return the rejected types. The DrawBy methods build cards
 * directly from RBCardFactory without touching the action pool. RandomActionDeck is a lazily built
 * static deck made from a random character.
 */
using System.Collections.Generic;
using CardGame;

public class RBActionDeck
{
    public RBActionDeck(RBPoolDeck actionDeck, RBPoolDeck fuelDeck)
    {
        actionCardDrawDeck = actionDeck;
        fuelCardDrawDeck = fuelDeck;
    }

    public RBPoolDeck actionCardDrawDeck { get; private set; }
    public RBPoolDeck fuelCardDrawDeck { get; private set; }

    public RBActionCard Draw()
    {
        // Throws InvalidCastException if the pool yields a card that is not an RBActionCard.
        RBActionCard drawnCard = (RBActionCard) actionCardDrawDeck.Draw();
        FuelActionCard(drawnCard);
        return drawnCard;
    }
    public RBActionCard DrawStandardBoost()
    {
        // Comes from the factory, not the action pool, so no card leaves the pool.
        RBActionCard drawnCard = RBCardFactory.RetrieveStandardBoostCard() as RBActionCard;
        FuelActionCard(drawnCard);
        return drawnCard;
    }
    /// <summary>
    /// Until the help message has been seen, this redraws until an upgrade card comes up. Each
    /// rejected draw is returned to the pile by type afterwards.
    /// </summary>
    public RBActionCard DrawForTurnStart()
    {
        RBActionCard drawnCard = Draw();
        // for the first game, make sure player gets to see upgrade
        if (!GameSaveManager.RetrieveBoolValue(GameSaveDataId.hasSeenHelpModeMessage))
        {
            List<RBCardType> rejectedCardTypes = new List<RBCardType>();
            while (!drawnCard.IsUpgradeCard())
            {
                rejectedCardTypes.Add(drawnCard.cardType);
                drawnCard = Draw();
            }
            // put back cards after the loop, so a pile of rejected cards alone still runs out and refills
            rejectedCardTypes.ForEach(actionCardDrawDeck.PutBackInDeck);
        }
        return drawnCard;
    }
    public RBActionCard DrawForMulligan()
    {
        RBActionCard drawnCard = Draw();
        // make sure we're not drawing new mod at the start of the game
        List<RBCardType> rejectedCardTypes = new List<RBCardType>();
        // IsNewCard is checked on each draw, so the mulligan keeps drawing until a card that isn't
        // new comes up. Rejected types rejoin only the current draw pile, not cardPool.
        while (RBCardFactory.IsNewCard(drawnCard.cardId))
        {
            rejectedCardTypes.Add(drawnCard.cardType);
            drawnCard = Draw();
        }
        // put back cards after the loop, so a pile of rejected cards alone still runs out and refills
        rejectedCardTypes.ForEach(actionCardDrawDeck.PutBackInDeck);
        return drawnCard;
    }

    public RBActionCard DrawByType(RBCardType cardType)
    {
        // Built by the factory regardless of pool contents; a fuel action card still draws its
        // fuel from the fuel deck.
        RBActionCard drawnCard = (RBActionCard) RBCardFactory.Get(cardType);
        FuelActionCard(drawnCard);
        return drawnCard;
    }
    public RBFuelActionCard DrawByTypeAndFuelValue(RBCardType cardType, int fuelValue)
    {
        // The fuel card is picked by value instead of drawn, so the fuel deck is left untouched.
        // The cast throws for a type that is not a fuel action card.
        RBFuelActionCard drawnCard = (RBFuelActionCard)RBCardFactory.Get(cardType);
        RBFuelCard drawnFuelCard = RBCardFactory.GetFuelCardByFuelValue(fuelValue);
        drawnCard.fuelCardSlot.FillWith(drawnFuelCard);
        return drawnCard;
    }
    public RBActionCard DrawByTypeAndCardValue(RBCardType cardType, int cardValue)
    {
        // Only Damage and Energy are built here, with the given value; any other type returns
        // null, and no fuel is added.
        RBActionCard actionCard = null;

        if (cardType == RBCardType.Damage)
        {
            RBDamageCard damageCard = new RBDamageCard(cardValue);
            actionCard = damageCard;
        }
        else if (cardType == RBCardType.Energy)
        {
            RBEnergyCard damageCard = new RBEnergyCard(cardValue);
            actionCard = damageCard;
        }

        return actionCard;
    }
    public void PutBackInDeck(RBCardType cardType)
    {
        actionCardDrawDeck.PutBackInDeck(cardType);
    }
    private void FuelActionCard(RBActionCard actionCard)
    {
        // Non-fuel cards pass through unchanged; each fuel card draws one card from the fuel deck.
        if (actionCard.IsFuelActionCard())
        {
            RBFuelActionCard fuelActionCard = (RBFuelActionCard)actionCard;
            RBFuelCard drawnFuelCard = (RBFuelCard)fuelCardDrawDeck.Draw();
            fuelActionCard.fuelCardSlot.FillWith(drawnFuelCard);  
        }
    }

    public void AddCardTypeToCardPool(RBCardType cardType)
    {
        actionCardDrawDeck.AddCardTypeToCardPool(cardType);
    }

    public static RBActionDeck RandomActionDeck
    {
        get
        {
            // Built on first access and cached in the static field, so the random character is
            // chosen only once and later calls share the same pools.
            if (_randomActionDeck == null)
            {
                CharacterProperties cp = MonoSingleton<CharacterManager>.Instance.RetrieveRandomCharacter();
                RRobot tempRobot = new RRobot("RandomRobot", cp, true);
                DeckConfig config = DeckConfig.LoadingConfig;
                List<RBCardType> defaultFuelCardList = RBPoolDeckDatabase.DefaultFuelCardList;
                List<RBCardType> startGameDeckCardList = RBPoolDeckDatabase.startGameDeckCardList_Loading;

                RBPoolDeck fuelDeck = new RBPoolDeck(tempRobot, config, defaultFuelCardList);
                // Only the action deck gets the special boost type list as its boost pool.
                RBPoolDeck actionDeck = new RBPoolDeck(tempRobot, config, startGameDeckCardList, RBCardFactory.SpecialBoostCardTypeList);

                _randomActionDeck = new RBActionDeck(actionDeck, fuelDeck);
            }
            return _randomActionDeck;
        }
    }
    private static RBActionDeck _randomActionDeck;
}
