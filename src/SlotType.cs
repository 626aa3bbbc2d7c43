/// <summary>
/// Four slot positions, top and bottom for attack and defence, stored as short.
/// </summary>
public enum SlotType : short
{
	TopAttack,
	BottomAttack,
	TopDefence,
	BottomDefence
}
