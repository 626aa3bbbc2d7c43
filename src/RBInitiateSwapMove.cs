/*
 * A move that plays a swap card between two circuit slots. It is valid only when the base check
 * passes, both slots exist and are filled, and the player has enough energy. Applying it runs the
 * base move, records mod-card use and advances the swap achievement and stat.
 */
using UnityEngine;

public class RBInitiateSwapMove : RBMove
{
    public RBCircuitLayoutSlot fromSlot;
    public RBCircuitLayoutSlot toSlot;
    public RBSwapCard swapCard;

    /// <summary>
    /// These hold the card names and are refreshed from the slotted cards each time DebugInfo is
    /// read.
    /// </summary>
    string ownerCardName;
    string targetCardName;

    public RBInitiateSwapMove(RBPlayerController player, RBCircuitLayoutSlot fromSlot, RBCircuitLayoutSlot toSlot, RBSwapCard swapCard,
        int _energyCost, float _weighting = 1f)
        : base(player, _energyCost, _weighting)
    {
        chainMoveType = ChainMoveType.Swap;
        this.fromSlot = fromSlot;
        this.toSlot = toSlot;
        this.swapCard = swapCard;
    }

    public override string DebugInfo
    {
        get
        {
            RBActionCard ownerActionCard = (RBActionCard)fromSlot.SlottedObject;
            RBActionCard targetActionCard = (RBActionCard)toSlot.SlottedObject;

            ownerCardName = ownerActionCard.ToString();
            targetCardName = targetActionCard.ToString();

            return "SWAP: " + ownerCardName + " (From) - " + targetCardName + " (To) - Weight: " + weight;
        }
    }

    protected override bool GetValidState()
    {
        // The null checks come before the Filled reads, and && stops at the first false, so a
        // missing slot returns false instead of being dereferenced.
        return base.GetValidState() &&
            fromSlot != null &&
            toSlot != null &&
            fromSlot.Filled == true &&
            toSlot.Filled == true &&
	        player.model.Energy >= energyCost;
    }

    protected override void CreateInvalidReasons()
    {
        // One reason covers either slot being empty.
        if (fromSlot.Filled == false || toSlot.Filled == false)
        {
            invalidReasons.Add(new RBMoveError(3, "Can only Swap filled slots!"));
        }

	    if(player.model.Energy < energyCost)
	    {
		    invalidReasons.Add(new RBMoveError(1, "Swapping costs " + energyCost));
	    }
	    
        base.CreateInvalidReasons();
    }

    public override void ApplyMove()
    {
        base.ApplyMove();

        player.model.UsedModCard();

		PlatformManager.Instance.UpdateAchievementProgress(Achievements.SwapMaster, 1, player.model);
        PlatformManager.Instance.UpdateStatValue("Swaps", 1, true, player.model);
    }
}
