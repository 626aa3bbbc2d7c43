/*
 * Plain data record for one attack: its move, both robots and their starting values.
 */
using UnityEngine;

public class AttackDefinition : MoveDefinition
{
	public RBInitiateAttackMove attackMove;

	public RBRobot attacker;

	public RBRobot defender;

	public int initialAttackValue;

	public int initialDefenceValue;
}
