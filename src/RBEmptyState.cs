/*
 * A battle state that adds no behaviour beyond what RBState provides.
 */
using UnityEngine;


public class RBEmptyState : RBState
{
	public RBEmptyState()
	{
	}
}
