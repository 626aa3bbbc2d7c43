/*
 * Shows the robot's equipped augments as icons in up to two rows. The top row appears with any
 * augment and the bottom row only with more than four; when both show, they sit 27.5 above and
 * below centre. All slots are cleared and hidden first, then the first slots are filled, one per
 * equipped augment, up to the slot count.
 */
using UnityEngine;

public class RMGameUI_AugmentIconHolder : MonoBehaviour
{
	private const float posY = 27.5f;

	public Transform topRow;
	public Transform bottomRow;
	public RBRobotAugmentView[] augmentList;
	
	//--------------------------------------------------------------
	
	public void UpdateAugmentList(RRobot robot)
	{
		EmptyList();
		
		topRow.gameObject.SetActive(robot.augmentManager.equippedAugmentList.Count > 0);
		
		bottomRow.gameObject.SetActive(robot.augmentManager.equippedAugmentList.Count > 4);
		
		if (bottomRow.gameObject.activeSelf)
		{
			topRow.localPosition = topRow.localPosition.SetY(posY);
			bottomRow.localPosition = bottomRow.localPosition.SetY(-posY);
		}
		else
		{
			topRow.localPosition = topRow.localPosition.SetY(0);
		}
		
        for (int i = 0; i < augmentList.Length; i++)
        {
        	// Equipped augments beyond the number of slots are not shown.
        	if (i < robot.augmentManager.equippedAugmentList.Count)
        	{
	            AugmentModel equippedAugment = robot.augmentManager.equippedAugmentList[i];
	
	            augmentList[i].gameObject.SetActive(true);
				augmentList[i].Init(equippedAugment, equippedAugment.augmentData.IsMap);
	        }
        }
	}
	
	//--------------------------------------------------------------
	
	private void EmptyList()
	{
		for (int i = 0; i < augmentList.Length; i++)
		{
			augmentList[i].EmptyAugment();
			augmentList[i].gameObject.SetActive(false);
		}
	}
}
