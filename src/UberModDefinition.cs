/*
 * Uber mod record that holds its mod type, both robots and the card.
 */
using UnityEngine;

public class UberModDefinition : MoveDefinition
{
	public UberModType uberModType;

	public RBRobot modder;

	public RBRobot opponent;

	public RBUberModCard uberModCard;
}
