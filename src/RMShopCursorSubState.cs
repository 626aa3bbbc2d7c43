/*
 * Base cursor state: entering it rebuilds the cursor's augment list, and each Reason moves the
 * cursor one step when it is active and has panels.
 */
using UnityEngine;

public abstract class RMShopCursorSubState : State<RMGamePadShopCursor>
{
    public override void Enter()
	{
		base.Enter();
		context.UpdateAugmentList();
	}
	
	public override void Exit()
	{
		base.Exit();
	}
	
	public override void Reason()
	{
		base.Reason();

		if (context.isActive)
		{
			if (context.augmentList.Count > 0)
			{
				// Only one direction applies per frame, checked in the order left, right, up, then
				// down.
				if (PersistentMonoSingleton<UIInputManager>.Instance.inputController.GetIsLeft())
				{
					context.MoveX(-1);
				}
				else if (PersistentMonoSingleton<UIInputManager>.Instance.inputController.GetIsRight())
				{
					context.MoveX(1);
				}
				else if (PersistentMonoSingleton<UIInputManager>.Instance.inputController.GetIsUp())
				{
					context.MoveY(-1);
				}
				else if (PersistentMonoSingleton<UIInputManager>.Instance.inputController.GetIsDown())
				{
					context.MoveY(1);
				}
			}
		}
	}
}
