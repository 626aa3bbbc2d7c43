/*
 * Empty sub-state used as the starting state of RBHackState's inner machine.
 */
using UnityEngine;

public class RBHackIdleState : RBHackSubState
{
    
}
