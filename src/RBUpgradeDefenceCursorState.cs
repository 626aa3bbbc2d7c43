/*
 * Upgrade state that adds nothing to RBUpgradeCursorState's behaviour.
 */
using CardGame;
using UnityEngine;

public class RBUpgradeDefenceCursorState : RBUpgradeCursorState
{
	
	#region Constructors
	
	public RBUpgradeDefenceCursorState()
	{

	}

	#endregion
}
