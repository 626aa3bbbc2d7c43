/*
 * Deals cards by drawing random types without replacement from a draw pile. The pile is refilled
 * from cardPool whenever it runs dry, so each refill cycle hands out every pool entry once. After
 * picking a type, Draw may swap a standard boost for a special one and a mod for an uber mod. It
 * then rolls energy and damage values from their own random pools before raising OnDraw. Once they
 * empty, the uber mod pool is rebuilt with a lower ratio and the damage pool with a later value
 * list.
 */
using System;

using System.Collections.Generic;

using UnityEngine;

using CardGame;

// keeps track of poolable card types and which cards are in deck, can draw and put cards back in deck
public class RBPoolDeck : IDeck<CardGame.ICard>
{
    RRobot robot;
    DeckConfig deckConfig;

    BooleanPool specialBoostRandomPool;
    BooleanPool modToUberModRandomPool;
    RandomPool<int> energyCardRandomPool;
    RandomPool<int> damageCardRandomPool;

    /// <summary>
    /// Ratio for the current uber mod pool. It starts at the config value and drops by 2 each time
    /// the pool empties while it is above 5; e.g. 10, 8, 6, 4, and then it stays at 4.
    /// </summary>
    int currentModToUberModRatio;
    int decreaseCount;

    public List<RBCardType> cards = new List<RBCardType>();                  // cards current in drawing pool, which will reduce over time 
    public List<RBCardType> cardPool = new List<RBCardType>();               // card types used to refill the drawing pool
    public List<RBCardType> boostCardPool = new List<RBCardType>();          // poolable boost cards, based on deck config options

    public event OnDrawEvent OnDraw;

    public RBPoolDeck(RRobot robot, List<RBCardType> cardList)
    {
        Init(robot, DeckConfig.DefaultConfig, cardList, new List<RBCardType>());
    }
    public RBPoolDeck(RRobot robot, DeckConfig deckConfig, List<RBCardType> cardList)
    {
        Init(robot, deckConfig, cardList, new List<RBCardType>());
    }
    public RBPoolDeck(RRobot robot, DeckConfig deckConfig, List<RBCardType> cardList, List<RBCardType> boostCardList)
    {
        Init(robot, deckConfig, cardList, boostCardList);
    }

    private void Init(RRobot robot, DeckConfig deckConfig, List<RBCardType> cardList, List<RBCardType> boostCardList)
    {
        this.robot = robot;
        this.deckConfig = deckConfig;

        // Copies are taken, so AddCardTypeToCardPool never alters the caller's list. The draw pile
        // itself starts empty and is filled on the first Draw.
        cardPool = new List<RBCardType>(cardList);
        boostCardPool = new List<RBCardType>(boostCardList);

        CreateModToUberModRandomPool((int) deckConfig.modToUberModRatio);

        specialBoostRandomPool = new BooleanPool(false, true, deckConfig.specialBoostRatio);

        currentModToUberModRatio = (int) deckConfig.modToUberModRatio;

        energyCardRandomPool = new RandomPool<int>(RBGameProperties.EnergyCardValueList);
        damageCardRandomPool = new RandomPool<int>(RBGameProperties.DamageCardValueList);
    }
    private void CreateModToUberModRandomPool(int ratio)
    {
        modToUberModRandomPool = new BooleanPool(false, true, ratio);
    }

    public void AddCardTypeToCardPool(RBCardType cardType)
    {
        cardPool.Add(cardType);
    }

    public virtual RBCard Draw()
    {
        if (cards.Count == 0)
        {
            RecreatePoolDeck();
        }

        // Range with int arguments excludes the upper bound, so the index stays below cards.Count.
        int randomIndex = UnityEngine.Random.Range(0, cards.Count);
        RBCardType randomCardType = cards[randomIndex];
        RBCard drawnCard = RBCardFactory.Get(randomCardType);
        // remove card from deck
        cards.RemoveAt(randomIndex);

        // check for special boost card
        if(drawnCard.IsStandardBoostCard() && deckConfig.specialBoostRatio > 0f)
        {
            // Replacement order: a type forced on the robot wins and is cleared after one use,
            // then the global forced setting, then a random roll. Only standard boosts drawn while
            // specialBoostRatio is above zero are considered.
            if(robot.forceNextBoostCardType)
            {
                robot.forceNextBoostCardType = false;
                drawnCard = RBCardFactory.RetrieveSpecialBoostCard(robot.nextBoostCardType);
            }
            else if(PersistentMonoSingleton<Main>.Instance.forceSpecialBoosts)
            {
                // An empty forced id means any special boost from this deck's boostCardPool;
                // otherwise the id is parsed to one card type.
                if(PersistentMonoSingleton<Main>.Instance.forcedSpecialBoost == string.Empty)
                {
                    drawnCard = RBCardFactory.RetrieveRandomSpecialBoostCard(boostCardPool);
                }
                else
                {
                    RBCardType specialBoostCardType = RBCardFactory.ParseBoostIdToCardType(PersistentMonoSingleton<Main>.Instance.forcedSpecialBoost);
                    drawnCard = RBCardFactory.RetrieveSpecialBoostCard(specialBoostCardType);   
                }
            }
            else if (specialBoostRandomPool.Next())
            {
                drawnCard = RBCardFactory.RetrieveRandomSpecialBoostCard(boostCardPool);
            }
        }
        // check for ubermod once all mods have been seen
        if(drawnCard.IsModCard() && deckConfig.modToUberModRatio > 0f && 
            GameSaveManager.HasSeenAllMods())
        {
            // replace with ubermod
            if(modToUberModRandomPool.Next())
            {
                // The uber mod type is derived from the originally drawn type, randomCardType.
                RBModType modType = RBCardFactory.RetrieveUberModTypeCardType(randomCardType);
                drawnCard = RBCardFactory.RetrieveUberModByModType(modType);
            }

            // Checked after each mod draw, so a new pool is built right after its last entry is
            // used, as long as the ratio is still above 5. At 5 or below, no new pool is made.
            if(modToUberModRandomPool.PoolIsEmpty())
            {
                Debug.Log("**** ROBOT " + robot.RobotName + " UBERMOD POOL EMPTY ****");
                if (currentModToUberModRatio > 5)
                {
                    currentModToUberModRatio -= 2;
                    Debug.Log("CREATING NEW DECK WITH modToUberModRatio = " + currentModToUberModRatio);
                    CreateModToUberModRandomPool(currentModToUberModRatio);
                }
            }
        }
        // check for energy
        if(drawnCard.IsEnergyCard())
        {
            // Each energy card gets its own value from the pool built on
            // RBGameProperties.EnergyCardValueList.
            int energyValue = energyCardRandomPool.Next();
            RBEnergyCard energyCard = (RBEnergyCard) drawnCard;
            energyCard.SetEnergyValue(energyValue);
        }
        // check for damage
        if(drawnCard.IsDamageCard())
        {
            int damageValue = damageCardRandomPool.Next();
            RBDamageCard damageCard = (RBDamageCard) drawnCard;
            damageCard.SetDamageValue(damageValue);

            // The chain of null checks lets Draw run when no battle or round exists; in that case
            // the harder damage pool is never swapped in.
            if (PersistentMonoSingleton<Main>.Instance.game != null && PersistentMonoSingleton<Main>.Instance.game.BattleState != null && 
                PersistentMonoSingleton<Main>.Instance.game.BattleState.scene != null && PersistentMonoSingleton<Main>.Instance.game.BattleState.scene.model != null && 
                PersistentMonoSingleton<Main>.Instance.game.BattleState.scene.model.turnManager != null && PersistentMonoSingleton<Main>.Instance.game.BattleState.scene.model.turnManager.currentRound != null)
            {
                int currentRoundIndex = PersistentMonoSingleton<Main>.Instance.game.BattleState.scene.model.turnManager.currentRound.RoundIndex;
                // The later value list replaces the pool only if it is empty on a draw during
                // round index 18 exactly. If it empties in any other round, the pool is left as
                // is.
                if (damageCardRandomPool.PoolIsEmpty() && currentRoundIndex == 18)
                {
                    Debug.Log("**** ROBOT " + robot.RobotName + " DAMAGE POOL EMPTY TURN " + currentRoundIndex + " - CREATING HARDER POOL ****");
                    damageCardRandomPool = new RandomPool<int>(RBGameProperties.DamageCardValueList_Later);   
                }
            }
        }

        // Listeners get the final card, after any replacement and value roll.
        if(OnDraw != null)
        {
            OnDraw(drawnCard);
        }

        return drawnCard;
    }

    /// <summary>
    /// Adds the type to the current draw pile only and leaves cardPool unchanged, so it counts for
    /// this cycle alone.
    /// </summary>
    public void PutBackInDeck(RBCardType cardType)
    {
        cards.Add(cardType);
    }
    private void RecreatePoolDeck()
    {
        // An empty pool is logged, but the method still goes on and leaves the draw pile empty.
        if(cardPool.IsNullOrEmpty())
        {
            Debug.LogError(DebugX.LogString(this, "Card Pool is null or empty!"));
        }

        // Appends every pool entry, duplicates included, so a type listed twice is twice as likely
        // in that cycle.
        for (int i = 0; i < cardPool.Count; i++)
        {
            cards.Add(cardPool[i]);
        }
    }
}
