/*
 * Holds the card view prefabs and boost slot sprites, and turns a card model into a live view.
 * GetPrefab picks a prefab by the card's exact runtime type. Create instantiates that prefab and
 * links model and view in both directions, and Get chains the two calls.
 * RetrieveSlotBoostSpriteByCardId is a separate id lookup for the seven special boosts.
 */
using UnityEngine;
public class CardViewDatabase : UnityEngine.MonoBehaviour
{
    [UnityEngine.Header("TOKEN ELEMENTS")]
	public RBFuelCardView slottedFuel;
    public RBCardMultiplierTagView multiplierTagView;

	[UnityEngine.Header("ATTACK / DEFENCE")]
	public RBUpgradeEitherCardView upgradeEither;
	public RBUpgradeAttackCardView upgradeAttack;
	public RBUpgradeDefenceCardView upgradeDefence;

	[UnityEngine.Header("FUEL MOD")]
	public RBHackCardView hack;
	public RBGlitchCardView glitch;

    [UnityEngine.Header("NO FUEL MOD")]
	public RBSwapCardView swap;
	public RBLockCardView lockCard;

    [UnityEngine.Header("UBER MOD")]
	public RBUberHackCardView uberHack;
	public RBUberGlitchCardView uberGlitch;
	public RBUberSwapCardView uberSwap;
	public RBUberLockCardView uberLock;

    [UnityEngine.Header("MONEY")]
    public RBCashCardView cash;

    [UnityEngine.Header("VALUE")]
    public RBEnergyCardView energy;
    public RBDamageCardView damage;

    [UnityEngine.Header("BOOST")]
    public RBBoobyTrapBoostCardView boobyTrapBoostCardViewPrefab;
    public RBBoostKillerCardView boostKillerCardViewPrefab;
    public RBBoostX2CardView boostX2CardViewPrefab;
    public RBDeflectorBoostCardView deflectorBoostCardViewPrefab;
    public RBDiversionBoostCardView diversionBoostCardViewPrefab;
    public RBInverterBoostCardView inverterBoostCardViewPrefab;
    public RBRewireBoostCardView rewireBoostCardViewPrefab;
    public RBStandardBoostCardView standardBoostCardViewPrefab;

    [UnityEngine.Header("BOOST SLOTS")]
    public UnityEngine.Sprite boobyTrapBoostSlotSprite;
    public UnityEngine.Sprite boostKillerSlotSprite;
    public UnityEngine.Sprite boostX2SlotSprite;
    public UnityEngine.Sprite deflectorBoostSlotSprite;
    public UnityEngine.Sprite diversionBoostSlotSprite;
    public UnityEngine.Sprite inverterBoostSlotSprite;
    public UnityEngine.Sprite rewireBoostSlotSprite;
	
	/// <summary>
	/// Compares exact runtime types, so a subclass of, say, RBHackCard matches none of these checks
	/// and reaches the error path. The order of checks does not affect the result, because at most
	/// one type can be equal. A null card throws on GetType before any check.
	/// </summary>
	public RBCardView GetPrefab(RBCard card)
	{
		if(card.GetType() == typeof(RBUpgradeEitherCard))
		return upgradeEither;
		if(card.GetType() == typeof(RBUpgradeAttackCard))
		return upgradeAttack;
		if(card.GetType() == typeof(RBUpgradeDefenceCard))
		return upgradeDefence;
		if(card.GetType() == typeof(RBSwapCard))
		return swap;
		if(card.GetType() == typeof(RBLockCard))
		return lockCard;
		if(card.GetType() == typeof(RBHackCard))
		return hack;
		if(card.GetType() == typeof(RBGlitchCard))
		return glitch;
		if(card.GetType() == typeof(RBUberSwapCard))
		return uberSwap;
		if(card.GetType() == typeof(RBUberLockCard))
		return uberLock;
		if(card.GetType() == typeof(RBUberHackCard))
		return uberHack;
		if(card.GetType() == typeof(RBUberGlitchCard))
		return uberGlitch;
        if(card.GetType() == typeof(RBCashCard))
        return cash;
        if(card.GetType() == typeof(RBEnergyCard))
        return energy;
        if(card.GetType() == typeof(RBDamageCard))
        return damage;
        if(card.GetType() == typeof(RBBoobyTrapBoostCard))
        return boobyTrapBoostCardViewPrefab;
        if(card.GetType() == typeof(RBBoostKillerCard))
        return boostKillerCardViewPrefab;
        if(card.GetType() == typeof(RBBoostX2Card))
        return boostX2CardViewPrefab;
        if(card.GetType() == typeof(RBDeflectorBoostCard))
        return deflectorBoostCardViewPrefab;
        if(card.GetType() == typeof(RBDiversionBoostCard))
        return diversionBoostCardViewPrefab;
        if(card.GetType() == typeof(RBInverterBoostCard))
        return inverterBoostCardViewPrefab;
        if(card.GetType() == typeof(RBRewireBoostCard))
        return rewireBoostCardViewPrefab;
        if(card.GetType() == typeof(RBStandardBoostCard))
        return standardBoostCardViewPrefab;
		
		// An unmatched type logs its type name and returns null, which Get passes straight on to
		// Create as the prefab.
		UnityEngine.Debug.LogError("Couldn't find a card view for the card " + card.GetType());
		return null;
	}
	
	public RBCardView Get(RBCard card)
	{
		return Create(card, GetPrefab(card));
	}
	
	/// <summary>
	/// Each call makes a new instance. The model is assigned before Init is called, and then the
	/// card's viewTransform is pointed at the new view. Calling this twice for one card leaves the
	/// card referring only to the second view.
	/// </summary>
	public RBCardView Create(RBCard card, RBCardView cardViewPrefab)
	{
		RBCardView cardView = ObjectX.Instantiate<RBCardView>(cardViewPrefab);
		cardView.ChangeModel(card);
        cardView.Init();
        card.viewTransform = cardView.transform;
		return cardView;
	}

    /// <summary>
    /// Keyed by the CardId special boost constants. Any other id, null included, returns the booby
    /// trap slot sprite and, unlike the BattlePanelDatabase lookups, logs nothing.
    /// </summary>
    public UnityEngine.Sprite RetrieveSlotBoostSpriteByCardId(string cardId)
    {
         switch (cardId)
        {
            case CardId.BoobyTrapBoost:
            {
                return boobyTrapBoostSlotSprite;
            }
            case CardId.BoostKiller:
            {
                return boostKillerSlotSprite;
            }
            case CardId.BoostX2:
            {
                return boostX2SlotSprite;
            }
            case CardId.DeflectorBoost:
            {
                return deflectorBoostSlotSprite;
            }
            case CardId.DiversionBoost:
            {
                return diversionBoostSlotSprite;
            }
            case CardId.InverterBoost:
            {
                return inverterBoostSlotSprite;
            }
            case CardId.RewireBoost:
            {
                return rewireBoostSlotSprite;
            }
        }

        return boobyTrapBoostSlotSprite;
    }
}
