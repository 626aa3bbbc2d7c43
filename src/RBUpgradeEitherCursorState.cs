/*
 * Upgrade state that adds nothing to RBUpgradeCursorState's behaviour.
 */
using CardGame;
using UnityEngine;

public class RBUpgradeEitherCursorState : RBUpgradeCursorState
{
	
	#region Constructors
	
	public RBUpgradeEitherCursorState()
	{

	}

	#endregion
}
