/*
 * Empty sub-state used as the starting state of RBGlitchState's inner machine.
 */
using UnityEngine;

public class RBGlitchIdleState : RBGlitchSubState
{
    
}
