/*
 * Pre-splash scene controller that turns off gamepad disconnection checks and logs its Init.
 */
using UnityEngine;

public class RPScene : BaseSceneController
{
	protected override bool hasToCheckForDisconnectedGamepads
	{
		get
		{
			return false;
		}
	}

	public override void Init(RGameState gameState)
	{
		Debug.Log("RPScene Init");
		base.Init(gameState);
	}
}
