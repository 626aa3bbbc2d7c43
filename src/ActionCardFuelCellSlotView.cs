/*
 * Slot view for plain card game slots that implements IContainsOutline and adds no members of its
 * own.
 */
using CardGame;
using UnityEngine;

public class ActionCardFuelCellSlotView : CardGameSlotView<CardGameSlot>, IContainsOutline
{
}
