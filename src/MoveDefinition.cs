/*
 * Empty abstract base type that the attack, mod and uber mod records derive from.
 */
using CardGame;
using UnityEngine;

public abstract class MoveDefinition
{
}
