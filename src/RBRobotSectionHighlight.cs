/*
 * Highlights a robot's side of the screen. When the model is set active, index 1 shows the left
 * highlight and any other value, including the default 0, shows the right one. Setting the model
 * inactive hides both.
 */
using UnityEngine;

public class RBRobotSectionHighlight : RBMVCView<RBRobot>
{
	public Transform highlightLeft;

	public Transform highlightRight;

	private int index;

	public void Refresh(int i)
	{
		// The index is only stored here; it takes effect on the next set-active event.
		index = i;
	}

	public override void ChangeModel(RBRobot newModel)
	{
		base.ChangeModel(newModel);
	}

	protected override void SubscribeToModel()
	{
		model.OnSetActive += HandleOnSetActive;
		model.OnSetInactive += HandleOnSetInactive;
	}

	protected override void UnsubscribeFromModel()
	{
		model.OnSetActive -= HandleOnSetActive;
		model.OnSetInactive -= HandleOnSetInactive;
	}

	private void HandleOnSetActive()
	{
		if (index == 1)
		{
			highlightLeft.gameObject.SetActive(true);
			highlightRight.gameObject.SetActive(false);
			// The highlight is first moved to the world point (0, 0, 10). Its local z is then
			// zeroed, so it lies in its parent's plane at the x and y that point maps to.
			highlightLeft.transform.position = Vector3.forward * 10f;
			highlightLeft.transform.localPosition = Vector3X.SetZ(highlightLeft.transform.localPosition, 0f);
		}
		else
		{
			highlightLeft.gameObject.SetActive(false);
			highlightRight.gameObject.SetActive(true);
			highlightRight.transform.position = Vector3.forward * 10f;
			highlightRight.transform.localPosition = Vector3X.SetZ(highlightRight.transform.localPosition, 0f);
		}
	}

	private void HandleOnSetInactive()
	{
		highlightLeft.gameObject.SetActive(false);
		highlightRight.gameObject.SetActive(false);
	}
}
