/*
 * Decides whether two cards may be merged and builds the card that a merge produces. CanBeComboed
 * accepts a pair only when both cards share a category. RetrieveComboActionCard asks
 * RetrieveEmptyComboActionCard for a result card and two fuel amounts, returned through out
 * parameters, and then fills the result's fuel slot. The empty-card step sorts the pair by
 * category and hands it to the mod, uber-mod or boost helpers, each of which takes a card from the
 * factory and sets both outs. Every member is static and keeps no state, so calls need no
 * particular order.
 */
using UnityEngine;

public class RBComboManager
{
    /// <summary>
    /// Returns true when both cards pass the same one of eight category tests; any match returns at
    /// once, so the order of the tests does not change the result. Upgrade cards match only within
    /// the attack, defence or either subgroup, so an attack upgrade paired with a defence upgrade
    /// does not match through the upgrade tests.
    /// </summary>
    public static bool CanBeComboed(RBCard fromCard, RBCard toCard)
    {
        if (fromCard.IsUpgradeAttackCard() && toCard.IsUpgradeAttackCard())
        {
            return true;
        }
        else if (fromCard.IsUpgradeDefenceCard() && toCard.IsUpgradeDefenceCard())
        {
            return true;
        }
        else if (fromCard.IsUpgradeEitherCard() && toCard.IsUpgradeEitherCard())
        {
            return true;
        }
        else if (fromCard.IsModCard() && toCard.IsModCard())
        {
            return true;
        }
        else if (fromCard.IsBoostCard() && toCard.IsBoostCard())
        {
            return true;
        }
        else if (fromCard.IsCashCard() && toCard.IsCashCard())
        {
            return true;
        }
        else if (fromCard.IsEnergyCard() && toCard.IsEnergyCard())
        {
            return true;
        }
        else if (fromCard.IsDamageCard() && toCard.IsDamageCard())
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// The two outs report the fuel merged from the inputs and a bonus. Their sum, clamped to 0..5,
    /// picks the fuel card placed in the result's slot, and a total of 0 leaves the slot as it is.
    /// </summary>
    public static RBActionCard RetrieveComboActionCard(RRobot robot, RBActionCard fromActionCard, RBActionCard toActionCard, out int combinedFuelValue, out int extraFuelValue)
    {
        RBActionCard comboActionCard = RetrieveEmptyComboActionCard(robot, fromActionCard, toActionCard, out combinedFuelValue, out extraFuelValue);

        int totalFuelValue = combinedFuelValue + extraFuelValue;
        // Example: a combined value of 5 plus an extra of 1 gives 6, which is clamped to 5.
        totalFuelValue = Mathf.Clamp(totalFuelValue, 0, 5);

        if (totalFuelValue > 0)
        {
            // This line runs only when the total is positive, and the explicit cast then needs the
            // combo card to be an RBFuelActionCard.
            RBFuelActionCard fuelActionCard = (RBFuelActionCard)comboActionCard;
            RBFuelCard fuelCard = RBCardFactory.GetFuelCardByFuelValue(totalFuelValue);
            fuelActionCard.fuelCardSlot.FillWith(fuelCard);
        }

        return comboActionCard;
    }

    /// <summary>
    /// Picks the result card by category and assigns both out values on every path. The upgrade
    /// test uses IsUpgradeCard for any subgroup, and the final else covers pairs that match none of
    /// the listed categories.
    /// </summary>
    private static RBActionCard RetrieveEmptyComboActionCard(RRobot robot, RBActionCard fromActionCard, RBActionCard toActionCard, out int combinedFuelValue, out int extraFuelValue)
    {
        if (fromActionCard.IsUpgradeCard() && toActionCard.IsUpgradeCard())
        {
            // Two upgrade-either cards become an energy card of value 3 and carry no fuel over.
            // Any other upgrade pair becomes an upgrade-either card that keeps the merged fuel
            // plus a bonus of 1.
            if (fromActionCard.IsUpgradeEitherCard() && toActionCard.IsUpgradeEitherCard())
            {
                extraFuelValue = 0;
                combinedFuelValue = 0;

                RBEnergyCard energyCard = RBCardFactory.Get(RBCardType.Energy) as RBEnergyCard;
                energyCard.SetEnergyValue(3);
                return energyCard;
            }
            else
            {
                extraFuelValue = 1;
                combinedFuelValue = RetrieveCombinedFuelValue(fromActionCard, toActionCard);
                return RBCardFactory.Get(RBCardType.UpgradeEither) as RBActionCard;
            }
        }
        else if (fromActionCard.IsModCard() && toActionCard.IsModCard())
        {
            // Uber is tested first, so a single uber card sends the pair down the uber path even
            // when the other card is a fuel or no-fuel mod. A fuel mod paired with a no-fuel mod
            // falls to the final else and gives an upgrade-either card with merged fuel plus 1.
            if (fromActionCard.IsUberModCard() || toActionCard.IsUberModCard())
            {
                return RetrieveComboActionCardFromUberMod(robot, fromActionCard, toActionCard, out combinedFuelValue, out extraFuelValue);
            }
            else if (fromActionCard.IsFuelModCard() && toActionCard.IsFuelModCard())
            {
                return RetrieveComboActionCardFromFuelMod(robot, fromActionCard, toActionCard, out combinedFuelValue, out extraFuelValue);
            }
            else if (fromActionCard.IsNoFuelModCard() && toActionCard.IsNoFuelModCard())
            {
                return RetrieveComboActionCardFromNoFuelMod(robot, fromActionCard, toActionCard, out combinedFuelValue, out extraFuelValue);
            }
            else
            {
                extraFuelValue = 1;
                combinedFuelValue = RetrieveCombinedFuelValue(fromActionCard, toActionCard);
                return RBCardFactory.Get(RBCardType.UpgradeEither) as RBActionCard;
            }
        }
        else if (fromActionCard.IsEnergyCard() && toActionCard.IsEnergyCard())
        {
            extraFuelValue = 0;
            combinedFuelValue = 0;

            RBEnergyCard fromEnergyCard = (RBEnergyCard)fromActionCard;
            RBEnergyCard toEnergyCard = (RBEnergyCard)toActionCard;
            RBEnergyCard energyCard = RBCardFactory.Get(RBCardType.Energy) as RBEnergyCard;
            // The two values add with a bonus of 1 and are capped at 5: energy 1 and 2 give 4,
            // while 3 and 3 give 7, which is capped to 5.
            int energyValue = fromEnergyCard.energyValue + toEnergyCard.energyValue + 1;
            energyValue = Mathf.Clamp(energyValue, 0, 5);
            energyCard.SetEnergyValue(energyValue);
            return energyCard;
        }
        else if (fromActionCard.IsDamageCard() && toActionCard.IsDamageCard())
        {
            extraFuelValue = 0;
            combinedFuelValue = 0;

            RBDamageCard fromDamageCard = (RBDamageCard)fromActionCard;
            RBDamageCard toDamageCard = (RBDamageCard)toActionCard;
            RBDamageCard damageCard = RBCardFactory.Get(RBCardType.Damage) as RBDamageCard;
            // Same rule as energy: damage 2 and 2 give 5, while 4 and 4 give 9, which is capped to
            // 5.
            int damageValue = fromDamageCard.damageValue + toDamageCard.damageValue + 1;
            damageValue = Mathf.Clamp(damageValue, 0, 5);
            damageCard.SetDamageValue(damageValue);
            return damageCard;
        }
        else if (fromActionCard.IsBoostCard() && toActionCard.IsBoostCard())
        {
            return RetrieveComboActionCardFromBoost(robot, fromActionCard, toActionCard, out combinedFuelValue, out extraFuelValue);
        }
        else if (fromActionCard.IsCashCard() && toActionCard.IsCashCard())
        {
            extraFuelValue = 0;
            combinedFuelValue = RetrieveCombinedFuelValue(fromActionCard, toActionCard);
            RBActionCard cashCard = RBCardFactory.Get(RBCardType.Cash) as RBActionCard;
            // Multipliers add, and a sum above 2 gains 1 more: 1 and 1 give 2, while 2 and 1 give
            // 3, which is raised to 4. Fuel is merged with no bonus.
            int multiplierValue = fromActionCard.multiplierValue + toActionCard.multiplierValue;
            if (multiplierValue > 2)
            {
                multiplierValue += 1;
            }
            cashCard.SetMultiplier(multiplierValue);
            return cashCard;
        }
        else
        {
            extraFuelValue = 0;
            combinedFuelValue = RetrieveCombinedFuelValue(fromActionCard, toActionCard);
            return RBCardFactory.Get(RBCardType.UpgradeEither) as RBActionCard;
        }
    }

    /// <summary>
    /// Fuel mod pairs keep their merged fuel plus a bonus of 1. Two glitches give a hack, two hacks
    /// give a glitch, and a mixed pair or any unlisted pair gives a hack.
    /// </summary>
    private static RBActionCard RetrieveComboActionCardFromFuelMod(RRobot robot, RBActionCard fromActionCard, RBActionCard toActionCard, out int combinedFuelValue, out int extraFuelValue)
    {
        extraFuelValue = 1;
        combinedFuelValue = RetrieveCombinedFuelValue(fromActionCard, toActionCard);

        if (fromActionCard.IsGlitchCard() && toActionCard.IsGlitchCard())
        {
            return RBCardFactory.Get(RBCardType.Hack) as RBActionCard;
        }
        else if (fromActionCard.IsHackCard() && toActionCard.IsHackCard())
        {
            return RBCardFactory.Get(RBCardType.Glitch) as RBActionCard;
        }
        else if ((fromActionCard.IsHackCard() && toActionCard.IsGlitchCard()) || (fromActionCard.IsGlitchCard() && toActionCard.IsHackCard()))
        {
            return RBCardFactory.Get(RBCardType.Hack) as RBActionCard;
        }

        return RBCardFactory.Get(RBCardType.Hack) as RBActionCard;
    }

    /// <summary>
    /// No-fuel mod pairs carry no fuel. Two swaps give a lock and two locks give a swap. A lock
    /// with a swap gives an energy card of value 2, and any other pair gives a swap.
    /// </summary>
    private static RBActionCard RetrieveComboActionCardFromNoFuelMod(RRobot robot, RBActionCard fromActionCard, RBActionCard toActionCard, out int combinedFuelValue, out int extraFuelValue)
    {
        extraFuelValue = 0;
        combinedFuelValue = 0;

        if (fromActionCard.IsSwapCard() && toActionCard.IsSwapCard())
        {
            return RBCardFactory.Get(RBCardType.Lock) as RBActionCard;
        }
        else if (fromActionCard.IsLockCard() && toActionCard.IsLockCard())
        {
            return RBCardFactory.Get(RBCardType.Swap) as RBActionCard;
        }
        else if ((fromActionCard.IsLockCard()) && (toActionCard.IsSwapCard()) || (fromActionCard.IsSwapCard()) && (toActionCard.IsLockCard()))
        {
            RBEnergyCard energyCard = RBCardFactory.Get(RBCardType.Energy) as RBEnergyCard;
            energyCard.SetEnergyValue(2);
            return energyCard;
        }

        return RBCardFactory.Get(RBCardType.Swap) as RBActionCard;
    }

    /// <summary>
    /// Uber results carry no fuel. Two uber cards produce a boost. With one uber card, the
    /// arguments are reordered so the regular card is always passed first, whichever side the uber
    /// card was on.
    /// </summary>
    private static RBActionCard RetrieveComboActionCardFromUberMod(RRobot robot, RBActionCard fromActionCard, RBActionCard toActionCard, out int combinedFuelValue, out int extraFuelValue)
    {
        extraFuelValue = 0;
        combinedFuelValue = 0;

        if (fromActionCard.IsUberModCard())
        {
            if (toActionCard.IsUberModCard())
            {
                return RetrieveBoostFromUberMod(fromActionCard, toActionCard);
            }
            else
            {
                return RetrieveComboActionCardFromRegularModAndUberMod(toActionCard, fromActionCard);
            }
        }
        else
        {
            return RetrieveComboActionCardFromRegularModAndUberMod(fromActionCard, toActionCard);
        }
    }

    /// <summary>
    /// Chooses a per-type table by the first card's uber type. The four tables agree when the cards
    /// are swapped; for example, hack with lock and lock with hack both give a booby-trap boost, so
    /// card order does not change the result. A first card of no listed uber type gives a x2 boost.
    /// </summary>
    private static RBActionCard RetrieveBoostFromUberMod(RBActionCard fromActionCard, RBActionCard toActionCard)
    {
        if (fromActionCard.IsUberHackCard())
        {
            return RetrieveBoostFromUberHack(toActionCard);
        }
        else if (fromActionCard.IsUberSwapCard())
        {
            return RetrieveBoostFromUberSwap(toActionCard);
        }
        else if (fromActionCard.IsUberGlitchCard())
        {
            return RetrieveBoostFromUberGlitch(toActionCard);
        }
        else if (fromActionCard.IsUberLockCard())
        {
            return RetrieveBoostFromUberLock(toActionCard);
        }

        return RBCardFactory.Get(RBCardType.BoostX2) as RBActionCard;
    }

    /// <summary>
    /// A regular mod of the same mod as the uber card yields a damage card. Otherwise the result is
    /// the uber version of the regular card's mod type, so the uber card's own type does not affect
    /// it.
    /// </summary>
    private static RBActionCard RetrieveComboActionCardFromRegularModAndUberMod(RBActionCard regularModCard, RBActionCard uberModCard)
    {
        if (RBCardFactory.IsSameMod((IModCard)regularModCard, (IModCard)uberModCard))
        {
            return RetrieveDamageFromUberMod(regularModCard, uberModCard);
        }
        else
        {
            IModCard modCard = (IModCard)regularModCard;
            return RBCardFactory.RetrieveUberModByModType(modCard.modType) as RBActionCard;
        }
    }

    /// <summary>
    /// A standard boost paired with a special boost maps the special one through a fixed table and
    /// carries no fuel. Two special boosts give a standard boost. Pairs that fit none of these
    /// cases give a hack card with merged fuel.
    /// </summary>
    private static RBActionCard RetrieveComboActionCardFromBoost(RRobot robot, RBActionCard fromActionCard, RBActionCard toActionCard, out int combinedFuelValue, out int extraFuelValue)
    {
        // If they are both standard boosts, return a standard boost card
        if (fromActionCard.IsStandardBoostCard() && toActionCard.IsStandardBoostCard())
        {
            extraFuelValue = 1;
            combinedFuelValue = RetrieveCombinedFuelValue(fromActionCard, toActionCard);
            RBFuelActionCard fuelActionCard = RBCardFactory.RetrieveStandardBoostCard() as RBFuelActionCard;
            return fuelActionCard;
        }
        else if ((fromActionCard.IsStandardBoostCard() && toActionCard.IsSpecialBoostCard()) || (fromActionCard.IsSpecialBoostCard() && (toActionCard.IsStandardBoostCard())))
        {
            extraFuelValue = 0;
            combinedFuelValue = 0;

            // Picks whichever card is special; on this branch the other card is known to be
            // standard.
            RBActionCard specialBoostCard = (toActionCard.IsSpecialBoostCard()) ? toActionCard : fromActionCard;
            RBActionCard comboCard = RetrieveBoostFromStandardAndSpecialBoostCombo(specialBoostCard);
            return comboCard;
        }
        else if (fromActionCard.IsSpecialBoostCard() && toActionCard.IsSpecialBoostCard())
        {
            extraFuelValue = 0;
            // The value is fixed at the cap of 5 instead of summed, so after the clamp in
            // RetrieveComboActionCard the result always ends at full fuel.
            combinedFuelValue = 5;

            RBFuelActionCard fuelActionCard = RBCardFactory.RetrieveStandardBoostCard() as RBFuelActionCard;
            return fuelActionCard;
        }

        extraFuelValue = 0;
        combinedFuelValue = RetrieveCombinedFuelValue(fromActionCard, toActionCard);
        return RBCardFactory.Get(RBCardType.Hack) as RBActionCard;
    }

    /// <summary>
    /// Reads FuelValue only from fuel action cards and counts other cards as 0, then caps the sum
    /// at 5. Example: fuel 4 and fuel 3 give 7, which is capped to 5, and fuel 2 with a non-fuel
    /// card gives 2. The caller adds its bonus and clamps again.
    /// </summary>
    private static int RetrieveCombinedFuelValue(RBActionCard fromActionCard, RBActionCard toActionCard)
    {
        int fromFuelValue = 0;
        int toFuelValue = 0;

        if (fromActionCard.IsFuelActionCard())
        {
            RBFuelActionCard fuelActionCard = (RBFuelActionCard)fromActionCard;
            fromFuelValue = fuelActionCard.FuelValue;
        }

        if (toActionCard.IsFuelActionCard())
        {
            RBFuelActionCard fuelActionCard = (RBFuelActionCard)toActionCard;
            toFuelValue = fuelActionCard.FuelValue;
        }

        int combinedFuelValue = fromFuelValue + toFuelValue;
        combinedFuelValue = Mathf.Clamp(combinedFuelValue, 0, 5);
        return combinedFuelValue;
    }

    /// <summary>
    /// The table pairs x2 with diversion and booby-trap with inverter in both directions. It cycles
    /// deflector to rewire, rewire to boost killer, and boost killer back to deflector. An unlisted
    /// special boost falls back to a standard boost, taken through Get rather than
    /// RetrieveSpecialBoostCard.
    /// </summary>
    private static RBActionCard RetrieveBoostFromStandardAndSpecialBoostCombo(RBActionCard specialBoost)
    {
        if (specialBoost.IsBoostX2())
        {
            return RBCardFactory.RetrieveSpecialBoostCard(RBCardType.DiversionBoost) as RBActionCard;
        }
        else if (specialBoost.IsDeflectorBoost())
        {
            return RBCardFactory.RetrieveSpecialBoostCard(RBCardType.RewireBoost) as RBActionCard;
        }
        else if (specialBoost.IsBoobyTrapBoost())
        {
            return RBCardFactory.RetrieveSpecialBoostCard(RBCardType.InverterBoost) as RBActionCard;
        }
        else if (specialBoost.IsDiversionBoost())
        {
            return RBCardFactory.RetrieveSpecialBoostCard(RBCardType.BoostX2) as RBActionCard;
        }
        else if (specialBoost.IsInverterBoost())
        {
            return RBCardFactory.RetrieveSpecialBoostCard(RBCardType.BoobyTrapBoost) as RBActionCard;
        }
        else if (specialBoost.IsBoostKillerBoost())
        {
            return RBCardFactory.RetrieveSpecialBoostCard(RBCardType.DeflectorBoost) as RBActionCard;
        }
        else if (specialBoost.IsRewireBoost())
        {
            return RBCardFactory.RetrieveSpecialBoostCard(RBCardType.BoostKiller) as RBActionCard;
        }

        return RBCardFactory.Get(RBCardType.StandardBoost) as RBActionCard;
    }

    /// <summary>
    /// In this table and the other three, the fallback returns the same result as a same-type pair,
    /// so an unlisted second card acts like a second card of the same uber type.
    /// </summary>
    private static RBActionCard RetrieveBoostFromUberHack(RBActionCard otherCard)
    {
        if (otherCard.IsUberHackCard())
        {
            return RBCardFactory.Get(RBCardType.BoostX2) as RBActionCard;
        }
        else if (otherCard.IsUberSwapCard())
        {
            return RBCardFactory.Get(RBCardType.BoobyTrapBoost) as RBActionCard;
        }
        else if (otherCard.IsUberGlitchCard())
        {
            return RBCardFactory.Get(RBCardType.DeflectorBoost) as RBActionCard;
        }
        else if (otherCard.IsUberLockCard())
        {
            return RBCardFactory.Get(RBCardType.BoobyTrapBoost) as RBActionCard;
        }

        return RBCardFactory.Get(RBCardType.BoostX2) as RBActionCard;
    }

    private static RBActionCard RetrieveBoostFromUberSwap(RBActionCard otherCard)
    {
        if (otherCard.IsUberSwapCard())
        {
            return RBCardFactory.Get(RBCardType.RewireBoost) as RBActionCard;
        }
        else if (otherCard.IsUberHackCard())
        {
            return RBCardFactory.Get(RBCardType.BoobyTrapBoost) as RBActionCard;
        }
        else if (otherCard.IsUberGlitchCard())
        {
            return RBCardFactory.Get(RBCardType.InverterBoost) as RBActionCard;
        }
        else if (otherCard.IsUberLockCard())
        {
            return RBCardFactory.Get(RBCardType.InverterBoost) as RBActionCard;
        }

        return RBCardFactory.Get(RBCardType.RewireBoost) as RBActionCard;
    }

    private static RBActionCard RetrieveBoostFromUberGlitch(RBActionCard otherCard)
    {
        if (otherCard.IsUberGlitchCard())
        {
            return RBCardFactory.Get(RBCardType.DiversionBoost) as RBActionCard;
        }
        else if (otherCard.IsUberHackCard())
        {
            return RBCardFactory.Get(RBCardType.DeflectorBoost) as RBActionCard;
        }
        else if (otherCard.IsUberSwapCard())
        {
            return RBCardFactory.Get(RBCardType.InverterBoost) as RBActionCard;
        }
        else if (otherCard.IsUberLockCard())
        {
            return RBCardFactory.Get(RBCardType.DeflectorBoost) as RBActionCard;
        }

        return RBCardFactory.Get(RBCardType.DiversionBoost) as RBActionCard;
    }

    private static RBActionCard RetrieveBoostFromUberLock(RBActionCard otherCard)
    {
        if (otherCard.IsUberLockCard())
        {
            return RBCardFactory.Get(RBCardType.BoostKiller) as RBActionCard;
        }
        else if (otherCard.IsUberHackCard())
        {
            return RBCardFactory.Get(RBCardType.BoobyTrapBoost) as RBActionCard;
        }
        else if (otherCard.IsUberSwapCard())
        {
            return RBCardFactory.Get(RBCardType.InverterBoost) as RBActionCard;
        }
        else if (otherCard.IsUberGlitchCard())
        {
            return RBCardFactory.Get(RBCardType.DeflectorBoost) as RBActionCard;
        }

        return RBCardFactory.Get(RBCardType.BoostKiller) as RBActionCard;
    }

    /// <summary>
    /// Hack and glitch uber cards scale damage with the regular card's fuel: up to 2 gives 1, 3 or
    /// 4 gives 2, and 5 or more gives 3. Every other uber type gives a flat 2.
    /// </summary>
    private static RBActionCard RetrieveDamageFromUberMod(RBActionCard regularModCard, RBActionCard uberModCard)
    {
        RBDamageCard damageCard = RBCardFactory.Get(RBCardType.Damage) as RBDamageCard;

        if (uberModCard.IsUberHackCard() || uberModCard.IsUberGlitchCard())
        {
            if (regularModCard.FuelValue <= 2)
            {
                damageCard.SetDamageValue(1);
            }
            else if (regularModCard.FuelValue <= 4)
            {
                damageCard.SetDamageValue(2);
            }
            else
            {
                damageCard.SetDamageValue(3);
            }
        }
        else
        {
            damageCard.SetDamageValue(2);
        }

        return damageCard;
    }
}
