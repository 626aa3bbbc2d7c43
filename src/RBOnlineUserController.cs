/*
 * Controls a player in a Photon match. InitNetworkController binds it to a RobotNetworkController,
 * whose IsMine flag decides its role. On the owning client it enables input and draws cards, and
 * it sends executed moves, cards added to hand and taunts over the network. On the remote copy it
 * listens for received moves and taunts, queues the moves and replays them one at a time through
 * an RBAIMoveExecuter, releasing the next when the current move ends. Most members read
 * networkController without a null check, so InitNetworkController must run first; only IsLocal,
 * Die and IsReadyForBattle allow it to be null.
 */
using UnityEngine;
using System.Collections.Generic;
using CardGame;

public class RBOnlineUserController : RBPlayerController
{
    public RobotNetworkController networkController { get; private set; }

    //Network
    private RBAIMoveExecuter aiMoveExecuter;

    /// <summary>
    /// The queue and the flag together let at most one received move play at a time. The flag is
    /// true from dequeue until HandleOnCurrentMoveEnd.
    /// </summary>
    private Queue<RBMove> moveQueue;
    private bool moveInExecution;


    public RBOnlineUserController(RBScene battleScene, RUser player, RBRobot model, bool isHandHidden, bool isBoostHidden) : base(battleScene, player, model, isHandHidden, isBoostHidden)
    {
        this.moveInExecution = false;
        this.moveQueue = new Queue<RBMove>();
        this.aiMoveExecuter = new RBAIMoveExecuter(battleScene, model);

        this.model.hand.OnActionCardAdded += HandleOnActionCardAdded;
    }

    public override bool IsAI
    {
        get { return false; }
    }

    public override bool IsOnline
    {
        get { return true; }
    }

    public override bool IsLocal
    {
        get
        {
            return (this.networkController != null) && this.networkController.IsMine;
        }
    }

    public override bool CanUseCursor
    {
        get { return this.networkController.IsMine; }
    }

    public override bool CanUseMulligan
    {
        get { return this.networkController.IsMine; }
    }

    public override bool CanShowNewCardPopUp
    {
        get { return this.networkController.IsMine; }
    }

    public override bool HasPauseActive
    {
        get { return this.networkController.IsMine; }
    }

	public override bool HasToUpdateTurnTimer
	{
		get { return this.networkController.IsMine; }
	}

    public override void Die()
    {
        base.Die();
        // Only the owning client destroys the networked object; a remote copy leaves it in place.
        if ((this.networkController != null) && this.networkController.IsMine)
        {
            PhotonNetwork.Destroy(this.networkController.gameObject);
        }
    }

    public void InitNetworkController(RobotNetworkController networkController)
    {
        this.networkController = networkController;
        this.networkController.Init(this);

        // Receive handlers are attached only on the remote copy, since the owner's moves start
        // locally.
        if (!networkController.IsMine)
        {
            this.networkController.OnMoveReceived += HandleOnMoveReceived;
			this.networkController.OnSpeakReceived += this.HandleOnSpeakReceived;
        }

        // The displayed name is the Photon owner's name in upper case.
        this.user.Name = networkController.photonView.owner.name.ToUpper();
    }

    protected override void HandleOnExecuteMove(RBMove move)
    {
        base.HandleOnExecuteMove(move);
        // Only the owner sends moves, so moves replayed on the remote copy are not sent back out.
        if (this.networkController.IsMine)
        {
            RBNetworkMove networkMove = RBNetworkMove.ParseMoveToNetworkMove(move);
            // Moves the parser cannot turn into a network move are executed locally but not sent.
            if (networkMove != null)
            {
                Debug.Log("Executing network move: " + networkMove.ToString());
                this.networkController.ExecuteMove(networkMove);
            }
        }
    }

    public void SetReadyForBattle()
    {
        this.networkController.SetReadyForBattle();
    }

    public void SetMulliganReady()
    {
        this.networkController.SetMulliganReady();
    }

    public void SetHasEndedBattle(List<AugmentData> augmentDataList)
    {
        this.networkController.SetHasEndedBattle(augmentDataList);
    }

    //Network
    private void HandleOnMoveReceived(RBMove move)
    {
        // If a move is already playing, the new one just waits in the queue until the current move
        // ends.
        this.moveQueue.Enqueue(move);
        this.CheckForNextMove();
    }

	/// <summary>
	/// SpeakTaunt is virtual, so this call still runs this class's override below. That override
	/// plays the taunt and also passes it to networkController.
	/// </summary>
	private void HandleOnSpeakReceived(bool isAggresive, int index)
	{
		(this as RBPlayerController).SpeakTaunt(isAggresive, index);
	}

    private void CheckForNextMove()
    {
        if (!this.moveInExecution)
        {
            if (this.moveQueue.Count > 0)
            {
                // The flag is set before executing, so moves received while this one runs are only
                // queued.
                this.moveInExecution = true;
                RBMove nextMove = this.moveQueue.Dequeue();
                this.aiMoveExecuter.ExecuteMove(nextMove);
            }
        }
    }

    private void HandleOnActionCardAdded(RBActionCard actionCard, int cost)
    {
        if (this.networkController.IsMine)
        {
            RBNetworkMove networkMove = new RBNetworkMove();
            // Card data is narrowed to short fields; cardValue is set only for IValueCard cards
            // and otherwise keeps its default.
            networkMove.type = 0;
            networkMove.energyCost = (short)cost;
            networkMove.cardType = (short)actionCard.cardType;
            networkMove.cardFuel = (short)actionCard.FuelValue;

            if (actionCard is IValueCard)
            {
                IValueCard card = actionCard as IValueCard;
                networkMove.cardValue = (short)card.cardValue;
            }

            this.networkController.ExecuteMove(networkMove);
        }
    }

    protected override void HandleOnCurrentMoveEnd(RBMove move)
    {
        base.HandleOnCurrentMoveEnd(move);
        // The flag is cleared after the base handling, and then the next queued move, if any,
        // starts.
        this.moveInExecution = false;
        this.CheckForNextMove();
    }

	public override void DrawTurnActionCard()
	{
        // Only the owning side draws; on the remote copy this does nothing.
        if (this.networkController.IsMine)
		{
            this.DrawActionCard();
		}
	}

    public override void AddActionCardToHand(RBActionCard actionCard, int cost)
    {
        if (this.networkController.IsMine)
        {
            this.model.hand.AddCard(actionCard, cost);
        }
    }

    public override int SpeakTaunt(bool isAggresive)
    {
        // The base picks a random taunt index, and sending that same index lets the other client
        // play the same line.
        int randomTauntIndex = base.SpeakTaunt(isAggresive);
        this.networkController.SpeakTaunt(isAggresive, randomTauntIndex);

		return randomTauntIndex;
    }

	public override void SpeakTaunt (bool isAggresive, int index)
	{
		base.SpeakTaunt (isAggresive, index);
		this.networkController.SpeakTaunt(isAggresive, index);
	}

    public bool IsHost
    {
        get
        {
            return this.networkController.IsHost;
        }
    }

    public bool IsReadyForBattle
    {
        get
        {
            // Returns false until a network controller is bound, instead of throwing.
            if (this.networkController == null)
            {
                return false;
            }
            return this.networkController.isReadyForBattle;
        }
    }

    public bool IsMulliganReady
    {
        get
        {
            return this.networkController.isMulliganReady;
        }
    }

    public bool HasEndedBattle
    {
        get
        {
            return this.networkController.hasEndedBattle;
        }
    }

    public List<AugmentData> NextBattleAugmentList
    {
        get
        {
            return this.networkController.nextBattleAugmentList;
        }
    }
}
