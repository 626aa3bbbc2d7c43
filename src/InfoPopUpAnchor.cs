/*
 * Marks where an info pop-up attaches by exposing its own transform's world position and the arrow
 * side to use. It also switches an outline found among its children on or off.
 */
using UnityEngine;

public class InfoPopUpAnchor : MonoBehaviour
{
    public PopUpArrowPosition arrowPosition;
    
    private Transform cachedTransform;

    private InfoPopUpOutline infoPopUpOutline;

    public Vector3 position
    {
        get
        {
            if (cachedTransform == null)
            {
                cachedTransform = transform;
            }
            return cachedTransform.position;
        }
    }

    public InfoPopUpOutline InfoPopUpOutline
    {
        get
        {
            if (infoPopUpOutline == null)
            {
                // Inactive children are included, so an outline that starts disabled is still
                // found. If there is none, the search repeats on each access and
                // SetInfoPopUpOutlineActive does nothing.
                infoPopUpOutline = GetComponentInChildren<InfoPopUpOutline>(true);
            }
            return infoPopUpOutline;
        }
    }
    
    
    public void SetInfoPopUpOutlineActive(bool isActive)
    {
        if (InfoPopUpOutline != null)
        {
            InfoPopUpOutline.SetOutlineActive(isActive);
        }
    }
}
