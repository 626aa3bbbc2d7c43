/*
 * Abstract base for mod move records, adding the robot that performs the mod.
 */
using UnityEngine;

public abstract class ModDefinition : MoveDefinition
{
	public RBRobot modder;
}
