/*
 * UI counterpart of the entity pop-up source, giving localized, upper-cased title and message text
 * and a child anchor.
 */
using UnityEngine;

public class InfoPopUpUIElement : MonoBehaviour, IInfoPopUpInteractable
{
	public string infoTitleTextId;

	public string infoMessageTextId;

	private InfoPopUpAnchor _popUpAnchor;

	public bool isPopUpInteractable => true;

	public virtual object infoData
	{
		get
		{
			// A new data object is built on every read, so the text follows whatever localization
			// is current when the pop-up asks for it.
			string titleText = MonoSingleton<LocalizedTextDatabase>.Instance.Get(infoTitleTextId).ToUpper();
			string text = MonoSingleton<LocalizedTextDatabase>.Instance.Get(infoMessageTextId).ToUpper();
			return new BasicInfoPopUpData(titleText, text);
		}
	}

	public InfoPopUpType popUpType => InfoPopUpType.UI;

	public InfoPopUpAnchorType popUpAnchorType => InfoPopUpAnchorType.UI;

	public InfoPopUpAnchor popUpAnchor
	{
		get
		{
			if (_popUpAnchor == null)
			{
				_popUpAnchor = base.transform.Find("InfoPopUpAnchor").GetComponent<InfoPopUpAnchor>();
				if (_popUpAnchor == null)
				{
					Debug.LogError("Pop Up Interactable '" + base.name + "' doesn't have a Pop Up Anchor.");
				}
			}
			return _popUpAnchor;
		}
	}
}
