/*
 * Empty attack sub-state that RBAttackState passes as its machine's starting state.
 */
using UnityEngine;

public class RBAttackIdleState : RBAttackSubState
{
}
