/*
 * Names of the PunRPC methods on RobotNetworkController passed to PhotonView.RPC, so each string
 * must equal its method's name exactly.
 */
using UnityEngine;

public class PhotonRPCFunctionId
{
    public static string ExecuteMove = "RPCExecuteMove";
    public static string SetReadyForBattle = "RPCSetReadyForBattle";
    public static string SetMulliganReady = "RPCSetMulliganReady";
    public static string SetHasEndedBattle = "RPCSetHasEndedBattle";
    public static string SpeakTaunt = "RPCSpeakTaunt";
}
