/*
 * Card slot that adds a position within its row and records its owner.
 */
using CardGame;

public class DockLayoutSlotModel : CardGameSlot
{
	public int orderInRow;

	public DockLayoutSlotModel(object owner)
		: base(owner)
	{
		this.owner = owner;
	}
}
