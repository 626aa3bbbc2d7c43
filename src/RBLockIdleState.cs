/*
 * Empty sub-state used as the starting state of RBLockState's inner machine.
 */
using UnityEngine;

public class RBLockIdleState : RBLockSubState
{
    
}
