/*
 * Draws an action card for a robot through its move manager and shows a fixed cost of 1.
 */
using UnityEngine;

public class RBPaidNewActionCardButtonManager : RBNewCardButtonManager {
	public override void DrawCard (RBRobot robot)
	{
		RBDrawActionCardMove drawMove;
		// When no draw move is available, the press does nothing.
		if (robot.Controller.moveManager.TryGetMove<RBDrawActionCardMove> (out drawMove))
			robot.Controller.moveManager.ExecuteMove (drawMove);
	}

    protected override void SetText()
    {
        textRenderer.text = "1";
        costLabel.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_cost").ToUpper();
    }
}
