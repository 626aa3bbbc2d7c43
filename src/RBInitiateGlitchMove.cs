/*
 * A move that plays a fueled glitch card on a filled circuit slot. The first constructor works out
 * the glitch value from the card's fuel, the slot's fuel and whether the slot belongs to someone
 * else. The second constructor takes a glitch value from the caller. Validity needs the base
 * check, a filled slot and a fueled card; each of those failing, plus too little energy, adds an
 * invalid reason. Applying it runs the base move, records mod-card use and advances the glitch
 * achievement and stat.
 */
using UnityEngine;

public class RBInitiateGlitchMove : RBMove
{
    public RBCircuitLayoutSlot targetSlot;
    public RBGlitchCard glitchCard;

    /// <summary>
    /// Set only at construction, so it does not follow later changes to the slot's fuel.
    /// </summary>
    public int glitchValue;


    public RBInitiateGlitchMove(RBPlayerController player, RBCircuitLayoutSlot targetSlot, RBGlitchCard glitchCard, int energyCost,
        float weighting = 1f)
        : base(player, energyCost, weighting)
    {
        chainMoveType = ChainMoveType.Glitch;
        this.targetSlot = targetSlot;
        this.glitchCard = glitchCard;

        // Computed last, after targetSlot and glitchCard are assigned, because the calculation
        // reads both of them.
        glitchValue = CalculateGlitchValue();
    }

    public RBInitiateGlitchMove(RBPlayerController player, RBCircuitLayoutSlot targetSlot, RBGlitchCard glitchCard,
        int glitchValue, int energyCost)
        : base(player, energyCost, 1f)
    {
        this.targetSlot = targetSlot;
        this.glitchCard = glitchCard;
        this.glitchValue = glitchValue;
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

            if (glitchCard.IsFueled())
            {
                cardFuelValue = glitchCard.GetFuelValue();
            }

            return "GLITCH - " + targetSlot.CircuitOwner.robot.Character.Name + " SLOT: " + targetSlot.type + " (" + slotFuelValue + "), " +
                "CARD: " + glitchCard + " - Weight: " + weight;
        }
    }

    protected override bool GetValidState()
    {
        return base.GetValidState() &&
            targetSlot.Filled == true &&
            glitchCard.Fueled;
    }

    protected override void CreateInvalidReasons()
    {
        if (targetSlot.Filled == false)
        {
            invalidReasons.Add(new RBMoveError(3, "Can only Glitch filled slots!"));
        }

        if (!glitchCard.Fueled)
        {
            invalidReasons.Add(new RBMoveError(5, "Actions must be fueled before they can be played."));
        }

        if (player.model.Energy < energyCost)
        {
            invalidReasons.Add(new RBMoveError(1, "Glitching" + " costs " + energyCost));
        }


        base.CreateInvalidReasons();
    }

    public override void ApplyMove()
    {
        base.ApplyMove();

        player.model.UsedModCard();

        PlatformManager.Instance.UpdateAchievementProgress(Achievements.GlitchMaster, 1, player.model);
        PlatformManager.Instance.UpdateStatValue("Glitches", 1, true, player.model);
    }

    int CalculateGlitchValue()
    {
        // The target counts as an opponent's whenever the slot's robot owner is not this player's
        // model, so the player's own slots pass false.
        bool isTargetOpponent = player.model != targetSlot.RobotOwner;

        return RBGlitchManager.GetGlitchValue(isTargetOpponent, glitchCard.FuelValue, targetSlot.FuelValue);
    }
}
