/// <summary>
/// Extension predicates that classify a CardGame.ICard by its runtime type, mostly with a single
/// TypeX.IsTypeOf check, so callers can branch on card kind without casting. A few combine checks:
/// IsModCard accepts fuel or no-fuel mods, IsSpecialBoostCard accepts any boost that isn't a
/// standard boost, and IsFueled reads Fueled only after confirming the card is IFuelable.
/// GetFuelValue reads a value only from fuel action cards and returns zero for everything else.
/// </summary>
public static class RBCardExtension
{
	public static bool IsActionCard(this CardGame.ICard card)
	{
		return TypeX.IsTypeOf <RBActionCard> (card);
	}

	public static bool IsFuelActionCard(this CardGame.ICard card)
	{
		return TypeX.IsTypeOf <RBFuelActionCard> (card);
	}

	public static bool IsNoFuelActionCard(this CardGame.ICard card)
	{
		return TypeX.IsTypeOf <RBNoFuelActionCard> (card);
	}

	public static bool IsUpgradeCard(this CardGame.ICard card)
	{
		return TypeX.IsTypeOf <RBUpgradeCard> (card);
	}

	public static bool IsUpgradeEitherCard(this CardGame.ICard card)
	{
		return TypeX.IsTypeOf <RBUpgradeEitherCard> (card);
	}

	public static bool IsUpgradeAttackCard(this CardGame.ICard card)
	{
		return TypeX.IsTypeOf <RBUpgradeAttackCard> (card);
	}

	public static bool IsUpgradeDefenceCard(this CardGame.ICard card)
	{
		return TypeX.IsTypeOf <RBUpgradeDefenceCard> (card);
	}

	// Mods
	public static bool IsModCard(this CardGame.ICard card)
	{
		// True when the card is a fuel mod or a no-fuel mod; IsUberModCard is a separate check and
		// is not consulted here.
		return card.IsFuelModCard() || card.IsNoFuelModCard();
	}

	public static bool IsUberModCard(this CardGame.ICard card)
	{
		return TypeX.IsTypeOf <RBUberModCard> (card);
	}

	public static bool IsFuelModCard(this CardGame.ICard card)
	{
		return TypeX.IsTypeOf <RBFuelModCard> (card);
	}

	public static bool IsNoFuelModCard(this CardGame.ICard card)
	{
		return TypeX.IsTypeOf <RBNoFuelModCard> (card);
	}

	public static bool IsHackCard(this CardGame.ICard card)
	{
		return TypeX.IsTypeOf <RBHackCard> (card);
	}

	public static bool IsSwapCard(this CardGame.ICard card)
	{
		return TypeX.IsTypeOf <RBSwapCard> (card);
	}
	
	public static bool IsLockCard(this CardGame.ICard card)
	{
		return TypeX.IsTypeOf <RBLockCard> (card);
	}

	public static bool IsGlitchCard(this CardGame.ICard card)
	{
		return TypeX.IsTypeOf <RBGlitchCard> (card);
	}

	public static bool IsUberHackCard(this CardGame.ICard card)
	{
		return TypeX.IsTypeOf <RBUberHackCard> (card);
	}

	public static bool IsUberSwapCard(this CardGame.ICard card)
	{
		return TypeX.IsTypeOf <RBUberSwapCard> (card);
	}

	public static bool IsUberLockCard(this CardGame.ICard card)
	{
		return TypeX.IsTypeOf <RBUberLockCard> (card);
	}

	public static bool IsUberGlitchCard(this CardGame.ICard card)
	{
		return TypeX.IsTypeOf <RBUberGlitchCard> (card);
	}
	// End Mods

	public static bool IsBoostCard(this CardGame.ICard card)
	{
		// Boosts come in fuel and no-fuel kinds, and matching either one makes the card a boost.
		return TypeX.IsTypeOf <RBFuelBoostCard> (card) || TypeX.IsTypeOf <RBNoFuelBoostCard> (card);
	}

	public static bool IsStandardBoostCard(this CardGame.ICard card)
	{
		return TypeX.IsTypeOf <RBStandardBoostCard> (card);
	}

	public static bool IsSpecialBoostCard(this CardGame.ICard card)
	{
		// Built from the two checks above, so a card passing IsBoostCard but failing
		// IsStandardBoostCard returns true, and a standard boost returns false.
		return IsBoostCard(card) && !IsStandardBoostCard(card);
	}
	
	public static bool IsNoFuelBoostCard(this CardGame.ICard card)
	{
		return TypeX.IsTypeOf <RBNoFuelBoostCard> (card);
	}

	public static bool IsBoobyTrapBoost(this CardGame.ICard card)
	{
		return TypeX.IsTypeOf <RBBoobyTrapBoostCard> (card);
	}

	public static bool IsBoostKillerBoost(this CardGame.ICard card)
	{
		return TypeX.IsTypeOf <RBBoostKillerCard> (card);
	}

	public static bool IsDiversionBoost(this CardGame.ICard card)
	{
		return TypeX.IsTypeOf <RBDiversionBoostCard> (card);
	}

	public static bool IsBoostX2(this CardGame.ICard card)
	{
		return TypeX.IsTypeOf <RBBoostX2Card> (card);
	}

	public static bool IsDeflectorBoost(this CardGame.ICard card)
	{
		return TypeX.IsTypeOf <RBDeflectorBoostCard> (card);
	}

	public static bool IsInverterBoost(this CardGame.ICard card)
	{
		return TypeX.IsTypeOf <RBInverterBoostCard> (card);
	}

	public static bool IsRewireBoost(this CardGame.ICard card)
	{
		return TypeX.IsTypeOf <RBRewireBoostCard> (card);
	}
	
	public static bool IsCashCard(this CardGame.ICard card)
	{
		return TypeX.IsTypeOf <RBCashCard> (card);
	}
	
	public static bool IsEnergyCard(this CardGame.ICard card)
	{
		return TypeX.IsTypeOf <RBEnergyCard> (card);
	}
	
	public static bool IsDamageCard(this CardGame.ICard card)
	{
		return TypeX.IsTypeOf <RBDamageCard> (card);
	}

	public static bool IsFuelable(this CardGame.ICard card)
	{
		// Tests for the IFuelable interface rather than a card class.
		return TypeX.IsTypeOf <IFuelable> (card);
	}

	public static bool IsFueled(this CardGame.ICard card)
	{
		// The && short-circuits, so the cast to IFuelable runs only for cards that pass
		// IsFuelable; any other card reports false instead of throwing.
		return card.IsFuelable() && ((IFuelable)card).Fueled;
	}

	public static int GetFuelValue(this CardGame.ICard card)
	{
		// Only fuel action cards carry a FuelValue, so every other card yields 0, including
		// IFuelable cards that aren't fuel action cards.
		if (card.IsFuelActionCard())
		{
			RBFuelActionCard fuelActionCard = (RBFuelActionCard)card;
			return fuelActionCard.FuelValue;
		}
		return 0;
	}
}
