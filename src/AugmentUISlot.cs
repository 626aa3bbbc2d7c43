/*
 * A slot that holds at most one pick-and-drop augment and has a type: unequipped, battle or map.
 * The type decides which augment data the slot accepts and which of the type properties are true.
 * A separate outline image highlights the slot on request.
 */
using UnityEngine;
using UnityEngine.UI;

public class AugmentUISlot : MonoBehaviour
{
	public event System.Action<AugmentUISlot,AugmentModel> OnFilled;
	public event System.Action<AugmentUISlot,AugmentModel> OnEmptied;
	public Transform anchor;
	public Type slotType;
	public Image outlineRenderer;

	public PickAndDropAugment augment{get;private set;}

	void Awake ()
	{
		DoAwake ();
	}

	/// <summary>
	/// Virtual so a subclass can add its own setup; the base version starts the slot with its
	/// outline hidden.
	/// </summary>
	protected virtual void DoAwake ()
	{
		outlineRenderer.gameObject.SetActive(false);
	}

	public virtual void Empty ()
	{
		augment = null;
	}

	public void Add (PickAndDropAugment augment)
	{
		this.augment = augment;
	}

	public bool CanBeFilledWith (AugmentData augmentData)
	{
		// Battle slots accept only battle augments and map slots only map augments; an Unequipped
		// slot falls through and accepts any augment.
		if (slotType == Type.Battle) return augmentData.type == AugmentData.Type.Battle;
		if (slotType == Type.Map) return augmentData.type == AugmentData.Type.Map;
		return true;
	}

	public void ShowOutline (bool show)
	{
		outlineRenderer.gameObject.SetActive(show);
	}

	public bool IsEmpty{
		get{
            return augment == null;
		}
	}

	public bool IsUnequipped{
		get{
			return slotType == Type.Unequipped;
		}
	}

	/// <summary>
	/// True for Battle and Map slots, false for Unequipped ones.
	/// </summary>
	public bool IsEquipped{
		get{
			return IsMap||IsBattle;
		}
	}

	public bool IsBattle{
		get{
			return slotType == Type.Battle;
		}
	}

	public bool IsMap{
		get{
			return slotType == Type.Map;
		}
	}

	public enum Type
	{
		Unequipped,
		Battle,
		Map,
	}
}
