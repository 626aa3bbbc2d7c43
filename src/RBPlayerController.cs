/*
 * Ties an RBRobot model to a scene and user, and gives it an RBRobotMoveManager and an
 * RBComplexMoveExecuter. The constructor subscribes protected hooks to the manager's events, and
 * Die removes them again. Every start of turn clears the turn timer and rebuilds the move list.
 * Update, fed the frame time, then advances the timer and raises the warning and end events.
 * Subclasses supply the abstract capability flags.
 */
using System;
using UnityEngine;

public abstract class RBPlayerController : RBMVCController<RBRobot> {
    public RBScene scene {get;private set;}
    public RUser user {get;private set;}
            
    public bool isHandHidden {get;private set;}
    public bool isBoostHidden {get;private set;}
    
    public event Action OnTurnTimeWarn;
    public event Action OnTurnTimeEnded;
    
    public bool canCombo {get;private set;}
    public bool CanAttack {get; protected set; }
    
    public abstract bool IsAI {get;}
    public abstract bool CanUseCursor {get;}
    public abstract bool CanUseMulligan {get;}
    public abstract bool CanShowNewCardPopUp {get;}
    public abstract bool HasPauseActive {get;}
    public abstract bool HasToUpdateTurnTimer {get;}
    
    public virtual bool IsOnline {get { return false; } }
    public virtual bool IsLocal { get { return true; } }
    public RBRobotMoveManager moveManager{ get; private set;}
    public RBComplexMoveExecuter complexMoveExecuter { get; private set; }

    /// <summary>
    /// Combo and attack both start enabled. The model is assigned before the move manager is built
    /// with this controller.
    /// </summary>
    public RBPlayerController(RBScene scene, RUser player, RBRobot _model, bool isHandHidden, bool isBoostHidden){
        this.scene = scene;
        this.user = player;
        this.isHandHidden = isHandHidden;
        this.isBoostHidden = isBoostHidden;
        this.canCombo = true;
        this.CanAttack = true;
        ChangeModel(_model);
        moveManager = new RBRobotMoveManager(this);
        this.complexMoveExecuter = new RBComplexMoveExecuter(this.scene, this);
        
        // These three subscriptions match the removals in Die.
        moveManager.OnRebuildMoves += HandleOnRebuildMoves;   
        moveManager.OnExecuteMove += HandleOnExecuteMove;
        moveManager.OnCurrentMoveEnd += HandleOnCurrentMoveEnd;    
    }
    
    public override void Die ()
    {
        base.Die ();
        moveManager.OnRebuildMoves -= HandleOnRebuildMoves;   
        moveManager.OnExecuteMove -= HandleOnExecuteMove;
        moveManager.OnCurrentMoveEnd -= HandleOnCurrentMoveEnd;  
    }
    
    public void Update(float deltaTime){

        // Time only counts on timed docks for controllers whose HasToUpdateTurnTimer is true.
        if (model.isDockTimed && HasToUpdateTurnTimer){
            model.elapsedTurnTime += deltaTime;
            // The warning fires 15 seconds before the limit. With MPTurnTime 60 it fires once
            // elapsed time passes 45, and inTurnCountdown stops it repeating until
            // OnStartTurnHandler clears the flag.
            if (model.elapsedTurnTime > (model.MPTurnTime - 15) && !model.inTurnCountdown){
                model.inTurnCountdown = true;
                
                if(this.OnTurnTimeWarn!=null)
                    this.OnTurnTimeWarn();
                

            }
            // No flag guards this event, so it is raised on every Update while elapsed time stays
            // above MPTurnTime.
            if (model.elapsedTurnTime > (model.MPTurnTime)){
                if(this.OnTurnTimeEnded!=null)
                    this.OnTurnTimeEnded();

            }
        }
    }

    protected override void SubscribeToModel(){
        // Removing before adding keeps the handler from being registered twice when the model is
        // subscribed again.
        model.OnStartTurn -= OnStartTurnHandler;
        model.OnStartTurn += OnStartTurnHandler;
        
        base.SubscribeToModel();
    }
    
    protected override void UnsubscribeFromModel(){
        model.OnStartTurn -= OnStartTurnHandler;
        
        base.UnsubscribeFromModel();
    }
    
    /// <summary>
    /// The timer and countdown flag reset before the moves are rebuilt for the new turn.
    /// </summary>
    public virtual void OnStartTurnHandler(CardGame.CardGameTurn _turn){
        this.model.elapsedTurnTime = 0;
        this.model.inTurnCountdown = false;
        moveManager.RebuildMoves();
    }
    
    public virtual int SpeakTaunt(bool isAgressive){
        return model.Speak(isAgressive);
    }
    
    public virtual void SpeakTaunt(bool isAggresive, int index){
        model.Speak(isAggresive, index);
    }
    
    public virtual void DrawTurnActionCard()
    {
        DrawActionCard();
    }
    
    public virtual void AddActionCardToHand(RBActionCard actionCard, int cost)
    {
        model.hand.AddCard(actionCard, cost);
    }
    
    protected void DrawActionCard()
    {
        // A drawn card goes into the hand through the virtual AddActionCardToHand with cost 0.
        RBActionCard actionCard = model.actionDeck.Draw();
        Debug.Log("DRAW: "+actionCard.ToString());
        AddActionCardToHand(actionCard, 0);
    }
    
    #region Move Manager Handling
    /// <summary>
    /// These empty hooks let subclasses react to move-manager events.
    /// </summary>
    protected virtual void HandleOnRebuildMoves(RBMove[] moves){
    }
    
    protected virtual void HandleOnExecuteMove(RBMove move){
    }
    
    protected virtual void HandleOnCurrentMoveEnd(RBMove move){
    }
    #endregion
    
    public void SetCanCombo(bool canCombo){
        this.canCombo = canCombo;
    }
}
