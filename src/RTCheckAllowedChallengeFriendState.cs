/*
 * Once the online multiplayer permission check passes, goes on to friend selection.
 */
using UnityEngine;

public class RTCheckAllowedChallengeFriendState : RTCheckAllowedOnlineMultiplayerState
{
	protected override void CheckPassed ()
	{
		context.stateMachine.ChangeState("RT2POnlineSelectFriendState");
	}
}
