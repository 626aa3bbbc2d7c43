/*
 * Plays a scripted turn for a tutorial robot from a preset list of move factories. On turn start
 * it waits 1.5 seconds, then waits AIMoveWaitTime and builds and runs the first move through
 * RBAIMoveExecuter. When a move reports it has executed, the next one is scheduled the same way.
 * Once the list is empty, the end-turn move runs. SetCurrentTurnMoveList must be called before the
 * turn starts, because a null list throws at Count.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class RBTutorialPlayerController : RBPlayerController {
    
    public override bool IsAI { get { return true; } }
    public override bool CanUseCursor { get { return false; } }
    public override bool CanUseMulligan { get { return false; } }
    public override bool CanShowNewCardPopUp { get { return false; } }
    public override bool HasPauseActive { get { return false; } }
    public override bool HasToUpdateTurnTimer { get { return false; } }
    
    /// <summary>
    /// Each factory is invoked only when its move comes up, so the move is built from the game
    /// state at that moment.
    /// </summary>
    private List<Func<RBMove>> currentTurnMoveFuncList;
    private RBMove currentMove;
    RBAIMoveExecuter aiMoveExecuter;

    public RBTutorialPlayerController(RBScene battleScene, RUser player, RBRobot model) : base(battleScene, player, model, false, false) {
        aiMoveExecuter = new RBAIMoveExecuter(battleScene, model);
    }
    
    public override void OnStartTurnHandler(CardGame.CardGameTurn _turn){
        base.OnStartTurnHandler(_turn);
        MonoSingleton<MonoBehaviourProxy>.Instance.StartCoroutine(StartTurn());
    }
    
    public IEnumerator StartTurn(){
        yield return new UnityEngine.WaitForSeconds(1.5f);

        MonoSingleton<MonoBehaviourProxy>.Instance.StartCoroutine(ExecuteNextMoveCR());
    }

    public IEnumerator ExecuteNextMoveCR(){
        yield return new UnityEngine.WaitForSeconds(RBGameProperties.AIMoveWaitTime);
        ExecuteNextMove();
    }
    
    public void ExecuteNextMove(){
                
        if(currentTurnMoveFuncList.Count > 0){
            // Removal comes after execution. Any follow-up ExecuteNextMove waits behind a
            // WaitForSeconds in the coroutine, so the entry is already gone when the next step
            // reads the list.
            currentMove = currentTurnMoveFuncList[0].Invoke();
            ExecuteMove(currentMove);
            currentTurnMoveFuncList.RemoveAt(0);
        }else{
            RBEndTurnMove endTurnMove = moveManager.GetMove<RBEndTurnMove>();
            // From here on, the manager no longer calls HandleOnExecuteMove for this controller.
            moveManager.OnExecuteMove -= HandleOnExecuteMove;
            moveManager.ExecuteMove(endTurnMove);
        }
    }
    
    private void HandleOnExecuteCurrentMove(RBMove move){
        // The handler detaches itself, so each move advances the script only once.
        currentMove.OnExecute -= HandleOnExecuteCurrentMove;
        MonoSingleton<MonoBehaviourProxy>.Instance.StartCoroutine(ExecuteNextMoveCR());
        base.HandleOnExecuteMove(move);
    }
    
    private void ExecuteMove(RBMove move){
        // Initiate-attack moves get no execute handler, so the script does not continue from them
        // here.
        if(TypeX.IsTypeOf<RBInitiateAttackMove>(move)){
        }else{
            currentMove.OnExecute += HandleOnExecuteCurrentMove;
        }
        // Runs currentMove, which is the same object ExecuteNextMove passes as move.
        aiMoveExecuter.ExecuteMove(currentMove);
    }
    
    public void SetCurrentTurnMoveList(List<Func<RBMove>> currentTurnMoveFuncList){
        this.currentTurnMoveFuncList = currentTurnMoveFuncList;
    }
}
