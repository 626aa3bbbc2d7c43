/*
 * Extends the base outline by also showing a map outline or a battle outline. The choice depends
 * on whether the augment on the parent augment view is a map or a battle augment.
 */
using UnityEngine;

public class InfoPopUpAugmentOutline : InfoPopUpOutline
{
    public GameObject mapOutline;
    public GameObject battleOutline;

    private RBRobotAugmentView augmentView;
  
    override protected void DoAwake()
    {
        augmentView = GetComponentInParent<RBRobotAugmentView>();
    }
    
    override public void SetOutlineActive(bool isActive)
    {
        base.SetOutlineActive(isActive);
        mapOutline.SetActive(isActive && augmentView.augment.augmentData.IsMap);
        battleOutline.SetActive(isActive && augmentView.augment.augmentData.IsBattle);
    }
}
