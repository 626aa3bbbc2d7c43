/*
 * Shows one augment through either a UI Image or a world SpriteRenderer found among its children.
 * The Image takes priority in the sprite and color accessors. Init binds the model: charged
 * augments in UI mode get an AugmentUIView_Charged spawned under the anchor, and all others get a
 * sprite looked up by id. Activate events show augmentAnimator for about a second, or until
 * deactivation when looping. Battle augments can be hidden behind a background, which also swaps
 * the pop-up text for generic hidden text.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class RBRobotAugmentView : InfoPopUpInteractableEntity
{
	public AugmentModel augment { get; private set; }

	public bool isUI;

	public Transform anchor;

	public GameObject augmentAnimator;

	private AugmentUIView_Charged augmentView;

	private Image image;

	private SpriteRenderer spriteRenderer;

	public GameObject hidden;

	public SpriteRenderer hiddenSprite;

	private bool isHidden;

	private float activeTimer;

	private bool activateInLoop;

	public void Init(AugmentModel augment, bool canBeUsed)
	{
		this.augment = augment;
		augment.ResetEvents();
		augment.OnActivate += OnAugmentActivate;
		augment.OnDeactivate += OnAugmentDeactivate;
		// The charged display applies only in UI mode. World views and uncharged augments use the
		// static sprite, tinted grey when canBeUsed is false.
		if (augment.augmentData.hasToCharge && isUI)
		{
			if (image != null)
			{
				image.transform.gameObject.SetActive(false);
			}
			GameObject original = MonoSingleton<RAssetDatabase>.Instance.augmentViewDatabase.chargedAugmentViewPrefab;
			augmentView = UnityEngine.Object.Instantiate(original).GetComponent<AugmentUIView_Charged>();
			augmentView.transform.SetParent(anchor);
			augmentView.transform.localPosition = Vector3.zero;
			augmentView.transform.localScale = Vector3.one;
			augmentView.Init(augment);
		}
		else
		{
			if (image != null)
			{
				image.transform.gameObject.SetActive(true);
			}
			sprite = MonoSingleton<RAssetDatabase>.Instance.augmentViewDatabase.RetrieveAugmentById(augment.augmentData.id);
			color = ((!canBeUsed) ? Color.grey : Color.white);
		}
		// The background shown while hidden is chosen by whether the augment is a battle augment
		// or a map augment.
		if (hidden != null)
		{
			if (augment.augmentData.IsBattle)
			{
				hiddenSprite.sprite = MonoSingleton<RAssetDatabase>.Instance.augmentViewDatabase.battleBackground;
			}
			else
			{
				hiddenSprite.sprite = MonoSingleton<RAssetDatabase>.Instance.augmentViewDatabase.mapBackground;
			}
		}
		// Every Init leaves the augment visible.
		isHidden = false;
		SetVisible(!isHidden);
	}

	private void Update()
	{
		// Looping activations skip this countdown and stay shown until deactivation. Otherwise the
		// 1 second set on activation runs down by frame time, about 60 frames at 60 fps.
		if (!activateInLoop && activeTimer > 0f)
		{
			activeTimer -= Time.deltaTime;
			if (activeTimer <= 0f)
			{
				augmentAnimator.SetActive(false);
			}
		}
	}

	private void OnDestroy()
	{
		EmptyAugment();
	}

	public void EmptyAugment()
	{
		// The animator is turned off before unsubscribing. OnDestroy also calls this method.
		OnAugmentDeactivate();
		if (augment != null)
		{
			augment.OnActivate -= OnAugmentActivate;
			augment.OnDeactivate -= OnAugmentDeactivate;
		}
		if (augmentView != null)
		{
			UnityEngine.Object.Destroy(augmentView.gameObject);
		}
	}

	public void SetVisible(bool isVisible)
	{
		// Only battle augments can be hidden; passing false for a map augment still leaves it
		// visible. This reads augment, so Init must run first.
		isHidden = !isVisible && augment.augmentData.IsBattle;
		if (hidden != null)
		{
			hidden.SetActive(isHidden);
		}
	}

	private void OnAugmentActivate(bool inLoop)
	{
		if (augmentAnimator != null)
		{
			activeTimer = 1f;
			activateInLoop = inLoop;
			augmentAnimator.SetActive(true);
		}
	}

	private void OnAugmentDeactivate()
	{
		if (augmentAnimator != null)
		{
			activeTimer = 0f;
			activateInLoop = false;
			augmentAnimator.SetActive(false);
		}
	}

	public Sprite sprite
	{
		get
		{
			// The Image is used when present; otherwise the SpriteRenderer is used and must exist.
			if (image != null)
			{
				return image.sprite;
			}
			return spriteRenderer.sprite;
		}
		set
		{
			if (image != null)
			{
				image.sprite = value;
			}
			else
			{
				spriteRenderer.sprite = value;
			}
		}
	}

	public Color color
	{
		get
		{
			if (image != null)
			{
				return image.color;
			}
			return spriteRenderer.color;
		}
		set
		{
			if (image != null)
			{
				image.color = value;
			}
			else
			{
				spriteRenderer.color = value;
			}
		}
	}

	public override object infoData
	{
		get
		{
			string arg;
			string arg2;
			// Hidden augments show generic localized text, and visible ones show their own name
			// and description in upper case.
			if (isHidden)
			{
				arg = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_hidden_augment_popup_title");
				arg2 = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_hidden_augment_popup_desc");
			}
			else
			{
				arg = augment.augmentData.name.ToUpper();
				arg2 = augment.augmentData.desc.ToUpper();
			}
			return new BasicInfoPopUpData(arg, arg2);
		}
	}

	public override InfoPopUpAnchorType popUpAnchorType
	{
		get
		{
			if (isUI)
			{
				return InfoPopUpAnchorType.UI;
			}
			return InfoPopUpAnchorType.World;
		}
	}

	protected override void DoAwake()
	{
		// This caches both renderers that sprite and color depend on. GetComponentInChildren also
		// searches this GameObject itself.
		augmentAnimator.SetActive(false);
		image = GetComponentInChildren<Image>();
		spriteRenderer = GetComponentInChildren<SpriteRenderer>();
	}
}
