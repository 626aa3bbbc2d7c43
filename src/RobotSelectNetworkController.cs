/*
 * Syncs robot selection between players through a Photon view. The owner's robot changes, player
 * data and final choice are sent to other clients, whose copies of this object update the UI or
 * raise events. Init must run before updates arrive, since RPCUpdateRobot writes to the stored UI
 * view.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
    
public class RobotSelectNetworkController : MonoBehaviour
{
    public PhotonView photonView { get; private set; }
    private MultiplayerSelectRobotUI_RobotUIView robotUI;

    /// <summary>
    /// Nested copy of the RPC names that hides the top-level class of the same name inside this
    /// type; each string must equal a PunRPC method name below.
    /// </summary>
    public class PhotonRPCFunctionId
    {
        public static string ReceivePlayerData = "RPCReceivePlayerData";
        public static string UpdateRobot = "RPCUpdateRobot";
        public static string SelectRobot = "RPCSelectRobot";
    }
 
    public event Action<string, int, int, List<AugmentData>> OnReady;
    public event Action<int, int> OnReceivePlayerData;

    private void Start()
    {
        photonView = GetComponent<PhotonView>();

        DontDestroyOnLoad(gameObject);
    }

    public void Init(MultiplayerSelectRobotUI_RobotUIView robotUI)
    {
        this.robotUI = robotUI;
        photonView = GetComponent<PhotonView>();
        // Only the owner forwards its UI changes, so remote copies never echo them back.
        if (photonView.isMine)
            robotUI.OnRobotChange += HandleOnRobotChange;
 
        var userName = PersistentMonoSingleton<PlatformManager>.Instance.RetrieveUserNameByUserId(photonView.owner.name);
        robotUI.UpdateUserName(userName);
    }
  
    public void SendPlayerData(int stars, int crownID)
    {
        Debug.Log("SendPlayerData: stars = " + stars + ", crownID = " + crownID);
        // These calls target Others without buffering, so clients that join later do not receive
        // them.
        photonView.RPC(PhotonRPCFunctionId.ReceivePlayerData, PhotonTargets.Others, stars, crownID);
    }

    public void SetReady(string robotId, int stars, int crownID, List<AugmentData> augmentDataList)
    {
        var augmentIds = AugmentDatabase.ParseAugmentListToIds(augmentDataList);
        photonView.RPC(PhotonRPCFunctionId.SelectRobot, PhotonTargets.Others, robotId, stars, crownID, augmentIds);
    }

    private void HandleOnRobotChange(string robotId, bool isLocked)
    {
        photonView.RPC(PhotonRPCFunctionId.UpdateRobot, PhotonTargets.Others, robotId, isLocked);
    }

    [PunRPC]
    void RPCReceivePlayerData(int stars, int crownID)
    {
        Debug.Log("RPCReceivePlayerData: stars = " + stars + ", crown = " + crownID);
        if (OnReceivePlayerData != null)
            OnReceivePlayerData(stars, crownID);
    }
  
    [PunRPC]
    void RPCUpdateRobot(string robotId, bool isLocked)
    {
        robotUI.UpdateRobotData(robotId, isLocked);
    }

    [PunRPC]
    void RPCSelectRobot(string robotId, int stars, int crownID, string augmentIds)
    {
        // Augments travel as a single id string and are turned back into a list here before
        // OnReady fires.
        var augmentDataList = AugmentDatabase.ParseIdsToAugmentList(augmentIds);
        if (OnReady != null)
            OnReady(robotId, stars, crownID, augmentDataList);
    } 
}
