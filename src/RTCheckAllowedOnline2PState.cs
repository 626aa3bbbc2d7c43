/*
 * Once the online multiplayer permission check passes, goes on to the game version check.
 */
using UnityEngine;

public class RTCheckAllowedOnline2PState : RTCheckAllowedOnlineMultiplayerState {
	protected override void CheckPassed() {
		context.stateMachine.ChangeState("RTCheckGameVersionState");
	}
}
