/*
 * Base class for pop-ups that point an arrow at the element they describe. Show reads the anchor
 * direction from the interactable, moves the arrow to the matching slot, and places the panel so
 * the matching pivot lands on the requested position. It then activates the panel and lets the
 * subclass fill in the payload.
 */
using System;
using UnityEngine;

public abstract class RBInfoPopUpView : MonoBehaviour
{
    // Properties ------------------------
    public Transform arrowHandler;
    /// <summary>
    /// Both arrays are indexed by the PopUpArrowPosition value, so their entries must follow the
    /// enum's order.
    /// </summary>
    public Transform[] arrowPositions;
    public Transform[] pivotPositions;

    // Protected Abstract Methods --------
    protected abstract void UpdateData(System.Object data);

    // Public Methods --------------------
    public void Show(IInfoPopUpInteractable infoPopUpInteractable, Vector3 messageBoxPosition)
    {
        PopUpArrowPosition popUpArrowPosition = infoPopUpInteractable.popUpAnchor.arrowPosition;
        // The arrow is re-parented to the chosen slot, and its local offset and rotation are reset
        // so it sits exactly on that slot.
        arrowHandler.transform.parent = arrowPositions[(int)popUpArrowPosition];
        arrowHandler.transform.localPosition = Vector3.zero;
        arrowHandler.transform.localRotation = Quaternion.identity;
        // Subtracting the pivot's local offset puts that pivot, not the panel's origin, at
        // messageBoxPosition. Z is forced to -2.5 to bring the panel to the front.
        transform.localPosition = (messageBoxPosition - pivotPositions[(int)popUpArrowPosition].localPosition).SetZ(-2.5f);
        gameObject.SetActive(true);
        UpdateData(infoPopUpInteractable.infoData);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
