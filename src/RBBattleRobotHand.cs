/*
 * Holds a robot's hand of action cards in an RBCardHand sized by the robot's maxActionCards, and
 * answers queries over it. It can find fueled cards by type, the first or nth match by type and
 * fuel or value, a slot index from an x position, and which ordered pairs of cards can combo.
 * Adding a card sets its back visibility from the controller, then notifies the message bus, the
 * OnActionCardAdded listeners and analytics in that order. ComboMoveData is a plain pair of from
 * and to cards that the combo search returns.
 */
using CardGame;
using System;
using System.Collections.Generic;
using UnityEngine;

public class RBBattleRobotHand : CardGameHand<RBCard> {
    /// <summary>
    /// Width of one card slot along x; RetrieveIndexByPosition both centres the row and divides by
    /// it.
    /// </summary>
    private const float slotSpacing = 2.075f;

    public RBRobot owner;
    public RBCardHand actionCards;

    public RBBattleRobotHand(RBRobot _owner) {
        owner = _owner;
        actionCards = new RBCardHand(owner.maxActionCards);
    }

    public event Action<RBActionCard, int> OnActionCardAdded;

    public override void AddCard(RBCard card, int cost) {
        // Every card added is cast to RBActionCard, so callers must pass action cards only.
        var actionCard = (RBActionCard)card;
        actionCards.AddCardAtEnd(actionCard);
        // The card shows its back when the owner's controller keeps its hand hidden.
        card.SetCardBackVisible(owner.Controller.isHandHidden);

        RBMessageBus.DispatchOnActionCardDrawn(owner, actionCard);
        if (OnActionCardAdded != null) {
            OnActionCardAdded(actionCard, cost);
        }

        // Analytics Event = DrawToken
        AnalyticsEventManager.SendEvent(EventId.DrawToken, EventParameterId.TokenId, actionCard.cardType.ToString());
    }

    /// <summary>
    /// Only action cards are looked up; any other card logs an error and returns false without
    /// touching the hand.
    /// </summary>
    public override bool RemoveCard(RBCard cardToRemove) {
        if (cardToRemove.IsActionCard()) {
            return actionCards.RemoveCard((RBActionCard)cardToRemove);
        } else {
            Debug.LogError("Can't find deck for card " + cardToRemove);
            return false;
        }
    }

    public override void Clear() {
        actionCards.Clear();
    }

    /// <summary>
    /// Compares against the game-wide MaxNumActionCardsInHand, not the maxActionCards capacity the
    /// hand was built with.
    /// </summary>
    public bool handFull {
        get {
            return actionCards.Count >= RBGameProperties.MaxNumActionCardsInHand;
        }
    }

    /// <summary>
    /// T is matched through IsTypeOf on each fueled card; the result keeps hand order and is empty
    /// when nothing matches.
    /// </summary>
    public List<RBActionCard> RetrieveFueledCards<T>() {
        var cardList = new List<RBActionCard>();
        foreach (var card in actionCards.Cards) {
            if (card.IsFueled() && card.IsTypeOf<T>()) {
                cardList.Add(card);
            }
        }
        return cardList;
    }

    /// <summary>
    /// Returns the first card of the type in hand order, or null.
    /// </summary>
    public RBCard RetrieveCardByType(RBCardType cardType) {
        foreach (var card in actionCards.Cards) {
            if (card.cardType == cardType) {
                return card;
            }
        }
        return null;
    }

    public List<RBActionCard> RetrieveCardListByType(RBCardType cardType) {
        var cardList = new List<RBActionCard>();
        foreach (var card in actionCards.Cards) {
            if (card.cardType == cardType) {
                cardList.Add(card);
            }
        }
        return cardList;
    }

    /// <summary>
    /// ignoreCount skips that many matches first. With two matching cards and ignoreCount 1, the
    /// first match lowers it to 0 and the second to -1, so the second is returned. Running out of
    /// matches logs an error and returns null.
    /// </summary>
    public RBCard RetrieveCardByTypeAndFuel(RBCardType cardType, int fuelValue, int ignoreCount = 0) {
        foreach (var card in actionCards.Cards) {
            if (card.cardType == cardType && card.FuelValue == fuelValue) {
                ignoreCount--;
                if (ignoreCount < 0) {
                    return card;
                }
            }
        }
        Debug.LogError("COULDN'T FIND CARD OF TYPE " + cardType + " WITH FUEL " + fuelValue);
        return null;
    }

    /// <summary>
    /// Cards that do not implement IValueCard are skipped even when their type matches; the
    /// ignoreCount skipping works as in the fuel lookup.
    /// </summary>
    public RBActionCard RetrieveCardByTypeAndCardValue(RBCardType cardType, int cardValue, int ignoreCount = 0) {
        foreach (var card in actionCards.Cards) {
            if (card.cardType == cardType && card is IValueCard) {
                var valueCard = (IValueCard)card;
                if (valueCard.cardValue == cardValue) {
                    ignoreCount--;
                    if (ignoreCount < 0) {
                        return card;
                    }
                }
            }
        }
        Debug.LogError("COULDN'T FIND CARD OF TYPE " + cardType + " WITH VALUE " + cardValue);
        return null;
    }

    /// <summary>
    /// Joins the cards' strings with a spaced dash between them; an empty hand gives an empty
    /// string.
    /// </summary>
    public override String ToString() {
        var toString = string.Empty;
        for (var i = 0; i < actionCards.Count; i++) {
            toString += actionCards[i].ToString();
            if (i < (actionCards.Count - 1)) {
                toString += " - ";
            }
        }
        return toString;
    }

    /// <summary>
    /// Treats the row as centred on x 0: adding half the row width moves its left edge to 0, and
    /// flooring by slotSpacing gives the slot. With 4 cards the half width is 4.15, so posx -1.0
    /// becomes 3.15, which divided by 2.075 is about 1.52, giving index 1. Positions off the row
    /// return negative indices or indices of Count or more, unchanged.
    /// </summary>
    public int RetrieveIndexByPosition(float posx) {
        var HalfOfTheCardsInTheAreaLeft = (actionCards.Count * slotSpacing * 0.5f);
        var calculatedPosx = posx + HalfOfTheCardsInTheAreaLeft;
        var idx = Mathf.FloorToInt(calculatedPosx / slotSpacing);
        return idx;
    }

    //.............................COMBO FUNCTIONALITY................................//

    public bool HasComboAvailable() {
        // Stops at the first card that has a partner; an empty or single-card hand returns false.
        foreach (var fromCard in actionCards.Cards) {
            if (CanComboCard(fromCard)) {
                return true;
            }
        }
        return false;
    }

    public bool CanComboCard(RBActionCard fromCard) {
        foreach (var toCard in actionCards.Cards) {
            // The reference check stops a card from pairing with itself.
            if (fromCard != toCard && RBComboManager.CanBeComboed(fromCard, toCard)) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Tries every ordered pair of distinct cards, so A to B and B to A are tested separately.
    /// RetrieveComboActionCard builds the card each valid pair would produce, and a pair is kept
    /// only when that card's type matches.
    /// </summary>
    public List<ComboMoveData> RetrieveComboMoveDataListByCardType(RBCardType cardType) {
        var comboDataList = new List<ComboMoveData>();

        foreach (var fromCard in actionCards.Cards) {
            foreach (var toCard in actionCards.Cards) {
                if (fromCard != toCard && RBComboManager.CanBeComboed(fromCard, toCard)) {
                    int removeFuelFromToCard, removeFuelFromFromCard;
                    var comboCard = RBComboManager.RetrieveComboActionCard(owner.robot, fromCard, toCard, out removeFuelFromFromCard, out removeFuelFromToCard);
                    if (comboCard.cardType == cardType) {
                        comboDataList.Add(new ComboMoveData(fromCard, toCard));
                    }
                }
            }
        }
        return comboDataList;
    }
}

/// <summary>
/// An ordered pair; fromCard and toCard keep the roles they had in the CanBeComboed test.
/// </summary>
public class ComboMoveData {
    public RBActionCard fromCard;
    public RBActionCard toCard;

    public ComboMoveData(RBActionCard fromCard, RBActionCard toCard) {
        this.fromCard = fromCard;
        this.toCard = toCard;
    }
}
