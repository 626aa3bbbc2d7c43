/*
 * A button that supplies an info pop-up. The pop-up holds a localized title and description in
 * upper case and is shown at a world-space anchor found on a child transform.
 */
using UnityEngine;

public class RBNewCardButton : CardGame.Button, IInfoPopUpInteractable
{
    public bool isPopUpInteractable { get { return true; } }

    public object infoData
    {
        get
        {
            string title = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_paid_draw_popup_title").ToUpper();
            string description = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_paid_draw_popup_desc").ToUpper();
            return new BasicInfoPopUpData(title, description);
        }
    }

    private InfoPopUpAnchor _popUpAnchor;
    /// <summary>
    /// The anchor is looked up on the child named "InfoPopUpAnchor" and cached. A null result is
    /// not cached, so the lookup and its error log repeat on the next access.
    /// </summary>
    public InfoPopUpAnchor popUpAnchor
    {
        get
        {
            if (_popUpAnchor == null)
            {
                _popUpAnchor = transform.Find("InfoPopUpAnchor").GetComponent<InfoPopUpAnchor>();

                if (_popUpAnchor == null)
                {
                    Debug.LogError("Pop Up Interactable '" + name + "' doesn't have a Pop Up Anchor.");
                }
            }

            return _popUpAnchor;
        }
    }

    public InfoPopUpType popUpType { get { return InfoPopUpType.Other; } }

    public InfoPopUpAnchorType popUpAnchorType { get { return InfoPopUpAnchorType.World; } }

}
