/*
 * A move that plays a fueled hack card on a filled circuit slot. Validity needs the base check, a
 * filled slot and a fueled card. Each of those failing, and too little energy, adds its own
 * invalid reason. Applying it runs the base move, records that a mod card was used and advances
 * the hack achievement and stat by one.
 */
using UnityEngine;

public class RBInitiateHackMove : RBMove
{
    public RBCircuitLayoutSlot targetSlot;
    public RBHackCard hackCard;

    public RBInitiateHackMove(RBPlayerController _player, RBCircuitLayoutSlot _slot, RBHackCard _hackCard,  int _energyCost, float _weighting = 1f)
        : base(_player, _energyCost, _weighting)
    {
        chainMoveType = ChainMoveType.Hack;
        targetSlot = _slot;
        hackCard = _hackCard;
    }

    public override string DebugInfo
    {
        get
        {
            int slotFuelValue = 0;
            int cardFuelValue = 0;

            if (targetSlot.Filled)
            {
                slotFuelValue = targetSlot.FuelValue;
            }

            if (hackCard.IsFueled())
            {
                cardFuelValue = hackCard.GetFuelValue();
            }

            return "HACK - " + targetSlot.CircuitOwner.robot.Character.Name + " SLOT: " + targetSlot.type + " (" + slotFuelValue + "), " +
                "CARD: " + hackCard + " - Weight: " + weight;
        }
    }

    protected override bool GetValidState()
    {
        return base.GetValidState() &&
            targetSlot.Filled == true &&
            hackCard.Fueled;
    }

    /// <summary>
    /// Reasons are added in a fixed order: empty slot, unfueled card, energy, then the base
    /// reasons.
    /// </summary>
    protected override void CreateInvalidReasons()
    {
        if (targetSlot.Filled == false)
        {
            invalidReasons.Add(new RBMoveError(3, "Can only Hack filled slots!"));
        }

        if (!hackCard.Fueled)
        {
            invalidReasons.Add(new RBMoveError(5, "Actions must be fueled before they can be played."));
        }

        if(player.model.Energy < energyCost)
        {
            invalidReasons.Add(new RBMoveError(1, "Hacking costs " + energyCost));
        }

        base.CreateInvalidReasons();
    }

    public override void ApplyMove()
    {
        base.ApplyMove();

        player.model.UsedModCard();

		PlatformManager.Instance.UpdateAchievementProgress(Achievements.HackMaster, 1, player.model);
        PlatformManager.Instance.UpdateStatValue("Hacks", 1, true, player.model);
    }
}
