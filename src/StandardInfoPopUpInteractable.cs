/*
 * Concrete world pop-up source. Its title comes from the localized text table and its message from
 * the gamepad text lookup, both upper-cased, and its anchor type is set in the inspector with
 * World as the default.
 */
using UnityEngine;

public class StandardInfoPopUpInteractable : InfoPopUpInteractableEntity
{
	public string infoTitleTextId;

	public string infoMessageTextId;

	public string interactableId;

	public InfoPopUpAnchorType anchorType = InfoPopUpAnchorType.World;

	public override object infoData
	{
		get
		{
			string titleText = MonoSingleton<LocalizedTextDatabase>.Instance.Get(infoTitleTextId).ToUpper();
			string userFriendlyMessageText = MonoSingleton<LocalizedTextDatabase>.Instance.RetrieveTextForGamePad(infoMessageTextId).ToUpper();
			return new BasicInfoPopUpData(titleText, userFriendlyMessageText);
		}
	}

	public override InfoPopUpAnchorType popUpAnchorType => anchorType;

	protected override void DoAwake()
	{
	}
}
