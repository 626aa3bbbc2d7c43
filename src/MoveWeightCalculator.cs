/// <summary>
/// Scores candidate moves for a robot as floats, one method per kind of move, taking the robot, the
/// card played and, where it applies, a circuit slot, boost slot or target robot. Each virtual
/// scoring method returns 0f in this class. CalculateBoostCardMoveWeight is the only non-virtual
/// method: it turns a general RBCard into the matching typed boost hook by testing card kinds one
/// at a time. The class keeps no state, so calls can come in any order.
/// </summary>
public class MoveWeightCalculator
{
    public MoveWeightCalculator(){
    }
    
    /// <summary>
    /// Takes only the robot, since drawing involves no card or slot choice yet.
    /// </summary>
    public virtual float calculateDrawActionCardMoveWeight(RBRobot robot){
        return 0f;
    }
    
    public virtual float CalculateUpgradeAttackMoveWeight(RBRobot robot, RBCircuitLayoutSlot slot, RBUpgradeCard upgradeCard){
        return 0f;
    }
    
    public virtual float CalculateUpgradeDefenceMoveWeight(RBRobot robot, RBCircuitLayoutSlot slot, RBUpgradeCard upgradeCard){
        return 0f;
    }
    
    /// <summary>
    /// isOwn and isAttackSlot come from the caller and are unused in this class. The glitch and
    /// lock variants below share the same shape.
    /// </summary>
    public virtual float CalculateHackCardMoveWeight(RBRobot robot, RBCircuitLayoutSlot slot,  RBHackCard hackCard, bool isOwn, bool isAttackSlot){
        return 0f;
    }
    
    public virtual float CalculateGlitchCardMoveWeight(RBRobot robot, RBCircuitLayoutSlot slot, RBGlitchCard glitchCard, bool isOwn, bool isAttackSlot){
        return 0f;
    }
    
    public virtual float CalculateLockCardMoveWeight(RBRobot robot, RBCircuitLayoutSlot slot, RBLockCard lockCard, bool isOwn, bool isAttackSlot){
        return 0f;
    }

    /// <summary>
    /// A swap is scored against both its source and its destination slot.
    /// </summary>
    public virtual float CalculateSwapCardMoveWeight(RBRobot robot, RBCircuitLayoutSlot fromSlot, RBCircuitLayoutSlot toSlot, RBSwapCard swapCard, bool isAttackSlot){
        return 0f;
    }
    
    public virtual float calculateCashCardMoveWeight(RBRobot robot, RBCashCard cashCard){
        return 0f;
    }
    
    public virtual float CalculateEnergyCardMoveWeight(RBRobot robot, RBEnergyCard energyCard){
        return 0f;
    }
    
    /// <summary>
    /// Scores playing toCard right after fromCard as a combo.
    /// </summary>
    public virtual float calculateActionComboMoveWeight(RBRobot robot, RBCard fromCard, RBCard toCard){
        return 0f;
    }
    
    public virtual float CalculateBoobyTrapBoostCardMoveWeight(RBRobot robot, RBBoostSlot slot, RBBoobyTrapBoostCard boostCard){
        return 0f;
    }
    
    public virtual float CalculateBoostKillerCardMoveWeight(RBRobot robot, RBBoostSlot slot, RBBoostKillerCard boostCard){
        return 0f;
    }
    
    public virtual float CalculateBoostX2CardMoveWeight(RBRobot robot, RBBoostSlot slot, RBBoostX2Card boostCard){
        return 0f;
    }
    
    public virtual float CalculateDeflectorBoostCardMoveWeight(RBRobot robot, RBBoostSlot slot, RBDeflectorBoostCard boostCard){
        return 0f;
    }
    
    public virtual float CalculateDiversionBoostCardMoveWeight(RBRobot robot, RBBoostSlot slot, RBDiversionBoostCard boostCard){
        return 0f;
    }
    
    public virtual float CalculateInverterBoostCardMoveWeight(RBRobot robot, RBBoostSlot slot, RBInverterBoostCard boostCard){
        return 0f;
    }
    
    public virtual float CalculateRewireBoostCardMoveWeight(RBRobot robot, RBBoostSlot slot, RBRewireBoostCard boostCard){
        return 0f;
    }
    
    public virtual float CalculateStandardBoostCardMoveWeight(RBRobot robot, RBBoostSlot slot, RBStandardBoostCard boostCard){
        return 0f;
    }
    
    /// <summary>
    /// The RBCardExtension tests run in a fixed order and the first match wins. A card that passed
    /// more than one test would reach only the earliest hook, for example the booby-trap hook over
    /// the BoostX2 hook.
    /// </summary>
    public float CalculateBoostCardMoveWeight(RBRobot robot, RBBoostSlot slot, RBCard boostCard){
        
        if (RBCardExtension.IsBoobyTrapBoost(boostCard)){
            // The cast relies on the predicate agreeing with the card's runtime type.
            return CalculateBoobyTrapBoostCardMoveWeight(robot, slot, (RBBoobyTrapBoostCard)boostCard);
        }
        else if (RBCardExtension.IsBoostKillerBoost(boostCard)){
            return CalculateBoostKillerCardMoveWeight(robot, slot, (RBBoostKillerCard)boostCard);
        }
        else if (RBCardExtension.IsBoostX2(boostCard)){
            return CalculateBoostX2CardMoveWeight(robot, slot, (RBBoostX2Card)boostCard);
        }
        else if (RBCardExtension.IsDeflectorBoost(boostCard)){
            return CalculateDeflectorBoostCardMoveWeight(robot, slot, (RBDeflectorBoostCard)boostCard);
        }
        else if (RBCardExtension.IsDiversionBoost(boostCard)){
            return CalculateDiversionBoostCardMoveWeight(robot, slot, (RBDiversionBoostCard)boostCard);
        }
        else if (RBCardExtension.IsInverterBoost(boostCard)){
            return CalculateInverterBoostCardMoveWeight(robot, slot, (RBInverterBoostCard)boostCard);
        }
        else if (RBCardExtension.IsRewireBoost(boostCard)){
            return CalculateRewireBoostCardMoveWeight(robot, slot, (RBRewireBoostCard)boostCard);
        }
        else{
            // Any card that fails all seven tests ends up here. The cast throws
            // InvalidCastException if the card is not an RBStandardBoostCard.
            return CalculateStandardBoostCardMoveWeight(robot, slot, (RBStandardBoostCard)boostCard);
        }
        
    }
    
    /// <summary>
    /// Scores starting an attack on another robot rather than playing a card.
    /// </summary>
    public virtual float calculateAttackMoveWeight(RBRobot robot, RBRobot targetPlayer){
        return 0f;
    }
    
    public virtual float CalculateEndTurnMoveWeight(RBRobot robot){
        return 0f;
    }
    
    /// <summary>
    /// Uber cards are scored against a whole target robot, with no slot.
    /// </summary>
    public virtual float CalculateUberHackCardMoveWeight(RBRobot robot, RBRobot targetRobot, RBUberHackCard uberHackCard){
        return 0f;
    }
    
    public virtual float CalculateUberGlitchCardMoveWeight(RBRobot robot, RBRobot targetRobot, RBUberGlitchCard uberGlitchCard){
        return 0f;
    }
    
    public virtual float CalculateUberSwapCardMoveWeight(RBRobot robot, RBRobot targetRobot, RBUberSwapCard uberSwapCard){
        return 0f;
    }
    
    public virtual float CalculateUberLockCardMoveWeight(RBRobot robot, RBRobot targetRobot, RBUberLockCard uberLockCard){
        return 0f;
    }
    
    public virtual float CalculateDamageCardMoveWeight(RBRobot robot, RBDamageCard damageCard){
        return 0f;
    }
}
