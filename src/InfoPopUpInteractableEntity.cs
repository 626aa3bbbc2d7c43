/*
 * Abstract base for world objects that show an info pop-up and always report themselves as
 * interactable. Awake links the child CollisionProxy back to this object and then calls DoAwake.
 * Subclasses put their setup in DoAwake because Awake itself is private.
 */
using System;
using CardGame;
using UnityEngine;

public abstract class InfoPopUpInteractableEntity : MonoBehaviour, IInfoPopUpInteractable, ICursorInteractable
{
	protected InfoPopUpAnchor _popUpAnchor;

	public abstract object infoData { get; }

	public abstract InfoPopUpAnchorType popUpAnchorType { get; }

	public bool isPopUpInteractable => true;

	public virtual InfoPopUpAnchor popUpAnchor
	{
		get
		{
			if (_popUpAnchor == null)
			{
				// Transform.Find returns null when no child named InfoPopUpAnchor exists, and
				// GetComponent then throws, so the log below covers only a child that lacks the
				// component. A found anchor is cached for later reads.
				_popUpAnchor = base.transform.Find("InfoPopUpAnchor").GetComponent<InfoPopUpAnchor>();
				if (_popUpAnchor == null)
				{
					Debug.LogError("Pop Up Interactable '" + base.name + "' doesn't have a Pop Up Anchor.");
				}
			}
			return _popUpAnchor;
		}
	}

	public InfoPopUpType popUpType => InfoPopUpType.Entity;

	public CollisionProxy collisionProxy { get; private set; }

	public event Action<CardGameCursor> OnCursorDown, OnCursorHold, OnCursorUp, OnCursorOver, OnCursorStay, OnCursorExit;

	public event Action<bool> OnChangeIsInteractable;

	public bool IsInteractable => true;

	private void Awake()
	{
		collisionProxy = GetComponentInChildren<CollisionProxy>();
		if (collisionProxy == null)
		{
			Debug.LogError("Pop Up Interactable '" + base.name + "' doesn't have a colision proxy.");
		}
		else
		{
			collisionProxy.Init(this);
		}
		DoAwake();
	}

	public void CursorDown(CardGameCursor cursor)
	{
	}

	public void CursorHold(CardGameCursor cursor)
	{
	}

	public void CursorUp(CardGameCursor cursor)
	{
	}

	public void CursorOver(CardGameCursor cursor)
	{
	}

	public void CursorStay(CardGameCursor cursor)
	{
	}

	public void CursorExit(CardGameCursor cursor)
	{
	}

	protected abstract void DoAwake();
}
