/*
 * Common base for the attack sub-states, whose context is the owning RBAttackState.
 */
using UnityEngine;

public abstract class RBAttackSubState : State<RBAttackState>
{
}
