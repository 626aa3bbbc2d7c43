/*
 * Supplies the info pop-up for a circuit slot lock tag. Each read of infoData looks up the
 * localized title and description and wraps them in a new BasicInfoPopUpData, and the pop-up is
 * anchored in world space.
 */
using UnityEngine;

public class RBCircuitSlotLockTag : InfoPopUpInteractableEntity
{
    public override object infoData
    {
        get
        {
            string popupTitle = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_slot_lock_tag_title");
            string popupDesc = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_slot_lock_tag_desc");

            return new BasicInfoPopUpData(popupTitle, popupDesc);
        }
    }

    public override InfoPopUpAnchorType popUpAnchorType
    {
        get { return InfoPopUpAnchorType.World; }
    }

    protected override void DoAwake()
    { }
}
