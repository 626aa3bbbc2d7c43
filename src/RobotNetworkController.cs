/*
 * Carries one player's in-battle messages over a Photon view: moves, taunts, and the ready,
 * mulligan and end-of-battle flags. Senders call the public methods, which send RPCs to other
 * clients with buffering. The matching PunRPC handler runs on the remote copy of the same object
 * and either updates its flags or raises an event. Init must supply the player controller before
 * any move arrives, since received moves are rebuilt against it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RobotNetworkController : MonoBehaviour
{
    public PhotonView photonView { get; private set; }
    
    public event Action<RBMove> OnMoveReceived;
    public event Action<bool, int> OnSpeakReceived;

    public bool isReadyForBattle { get; private set; }
    public bool isMulliganReady { get; private set; }
    public bool hasEndedBattle { get; private set; }
    public List<AugmentData> nextBattleAugmentList { get; private set; }
 
    private RBPlayerController userController;

    private void Start()
    {
        // photonView is fetched both here and in Init, so it is set whichever of the two runs
        // first; the object also survives scene loads.
        photonView = GetComponent<PhotonView>();

        DontDestroyOnLoad(gameObject);
    }

    public void Init(RBPlayerController userController)
    {
        photonView = GetComponent<PhotonView>();
        this.userController = userController;
    }

    public void ExecuteMove(RBNetworkMove move)
    {
        // OthersBuffered replays the call to clients that join later, and the sender does not run
        // the call itself.
        photonView.RPC(PhotonRPCFunctionId.ExecuteMove, PhotonTargets.OthersBuffered, move);
    }
  
    [PunRPC]
    void RPCExecuteMove(RBNetworkMove networkMove)
    {
        // A null argument, such as a record the deserializer rejected, is dropped.
        if (networkMove == null)
            return;
        RBMove move = RBNetworkMove.ParseNetworkMoveToMove(userController, networkMove);
        if (OnMoveReceived != null)
            OnMoveReceived(move);
    }

    public bool IsHost
    {
        get
        {
            return PhotonNetwork.isMasterClient;
        }
    }

    public bool IsMine
    {
        get
        {
            return photonView.isMine;
        }
    }

    public void SetReadyForBattle()
    {
        // The flag is set locally at once; only the owning client broadcasts it, and the remote
        // handler then sets the same flag on the other clients' copy.
        isReadyForBattle = true;
        if (photonView.isMine)
            photonView.RPC(PhotonRPCFunctionId.SetReadyForBattle, PhotonTargets.OthersBuffered);
    }

    [PunRPC]
    void RPCSetReadyForBattle()
    {
        isReadyForBattle = true;
    }

    public void SetMulliganReady()
    {
        isMulliganReady = true;
        if (photonView.isMine)
            photonView.RPC(PhotonRPCFunctionId.SetMulliganReady, PhotonTargets.OthersBuffered);
    }

    [PunRPC]
    void RPCSetMulliganReady()
    {
        isMulliganReady = true;
    }
 
    public void SetHasEndedBattle(List<AugmentData> augmentDataList)
    {
        // Only receiving clients fill nextBattleAugmentList; the sender does not store its own
        // list here.
        hasEndedBattle = true;
        if (photonView.isMine)
        {
            var augmentIds = AugmentDatabase.ParseAugmentListToIds(augmentDataList);
            photonView.RPC(PhotonRPCFunctionId.SetHasEndedBattle, PhotonTargets.OthersBuffered, augmentIds);
        }
    }

    [PunRPC]
    void RPCSetHasEndedBattle(string augmentIds)
    {
        hasEndedBattle = true;
        nextBattleAugmentList = AugmentDatabase.ParseIdsToAugmentList(augmentIds);
    }

    [PunRPC]
    void RPCSpeakTaunt(bool isAggresive, int index)
    {
        if (OnSpeakReceived != null)
            OnSpeakReceived(isAggresive, index);
    }

    public void SpeakTaunt(bool isAggresive, int index)
    {
        photonView.RPC(PhotonRPCFunctionId.SpeakTaunt, PhotonTargets.OthersBuffered, isAggresive, index);
    }
}
