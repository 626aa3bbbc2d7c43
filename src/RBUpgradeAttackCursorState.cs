/*
 * Upgrade state that adds nothing to RBUpgradeCursorState's behaviour.
 */
using CardGame;

public class RBUpgradeAttackCursorState : RBUpgradeCursorState
{
	
	#region Constructors
	
	public RBUpgradeAttackCursorState()
	{

	}

	#endregion
}
