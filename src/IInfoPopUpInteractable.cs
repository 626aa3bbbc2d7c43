/*
 * Describes how an object feeds an info pop-up: whether it responds, its untyped data, its anchor,
 * the pop-up kind, and UI or world anchoring.
 */
using UnityEngine;

public interface IInfoPopUpInteractable {
	bool isPopUpInteractable { get; }
	object infoData { get; }
	InfoPopUpAnchor popUpAnchor { get; }
	InfoPopUpType popUpType { get; }
	InfoPopUpAnchorType popUpAnchorType { get; }
}

public enum InfoPopUpAnchorType
{
	UI,
	World
}

public enum InfoPopUpType
{
	ActionToken,
	Combo,
	FuelCell,
	LayoutSlot,
	Tutorial,
	RobotSlot,
	Robot,
	Hex,
	UI,
	Entity,
	Other
}
