/*
 * Confirms with Action1 once the state is more than 0.25 s old: panels in unequipped slots are
 * equipped, and all others are unequipped.
 */
using UnityEngine;

public class RMShopCursorActiveState : RMShopCursorSubState 
{


	public override void Reason()
	{
		base.Reason();

		if (elapsedTimeInState > 0.25f && PersistentMonoSingleton<UIInputManager>.Instance.inputController.GetButtonDown(InputController.ButtonName.Action1))
		{
			if (context.CurrentAugment.slot.IsUnequipped)
			{
				context.DispatchOnEquip();
			}
			else
			{
				context.DispatchOnUnequip();
			}
		}
	}
}
