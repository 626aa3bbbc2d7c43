/*
 * Hides itself right after subclass setup in Awake, then toggles its GameObject on request.
 */
using UnityEngine;

public class InfoPopUpOutline : MonoBehaviour
{
	private void Awake()
	{
		DoAwake();
		base.gameObject.SetActive(value: false);
	}

	protected virtual void DoAwake()
	{
	}

	public virtual void SetOutlineActive(bool isActive)
	{
		base.gameObject.SetActive(isActive);
	}
}
