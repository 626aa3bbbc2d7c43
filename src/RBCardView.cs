/*
 * Base view for a card. It shows the front or back face according to the card model's visibility
 * flag and flashes whenever that flag changes. It drives a rotation shake every frame and trims
 * the move-effect particles on one platform. It also answers info pop-up queries. Subclasses
 * supply infoData and popUpType, and sort-layer changes raised by the card model are passed on to
 * SetSpriteSortLayer.
 */
using UnityEngine;
using CardGame;

public abstract class RBCardView : CardView, IInfoPopUpInteractable {
	private InfoPopUpAnchor _popUpAnchor;
	public GameObject cardFront;
	public SpriteRenderer cardBack;
	public GameObject moveEffect;

	private RotateShake shakeAnimator;
	private SpriteFlashRenderer spriteFlashRenderer;

	#region RB_Robot

	protected RBRobot CurrentTurnRobot {
		get {
			// The scene is searched with FindObjectOfType on every read, and the current turn's
			// owner is cast to RBRobot.
			RBScene scene = FindObjectOfType<RBScene> ();
			RBRobot currentRobot = (RBRobot)scene.model.turnManager.currentRound.currentTurn.owner;

			return currentRobot;
		}
	}

	#endregion

	#region Pop Up Interactable

	public bool isPopUpInteractable {
		get {
			return true;
		}
	}

	public InfoPopUpAnchor popUpAnchor {
		get {
			if (_popUpAnchor == null) {
				// Looked up by child name on first read and cached for later reads.
				_popUpAnchor = transform.Find ("InfoPopUpAnchor").GetComponent<InfoPopUpAnchor> ();
				if (_popUpAnchor == null) {
					Debug.LogError ("Pop Up Interactable '" + name + "' doesn't have a Pop Up Anchor.");
				}
			}

			return _popUpAnchor;
		}
	}

	public InfoPopUpAnchorType popUpAnchorType {
		get {
			return InfoPopUpAnchorType.World;
		}
	}

	public abstract object infoData {
		get;
	}

	public abstract InfoPopUpType popUpType {
		get;
	}


	#endregion

	#region Init

	public override void Init ()
	{
		base.Init ();

		// Face toggling and the visibility subscription are only set up when a card back is
		// assigned.
		if (cardBack != null) {
			cardFront.SetActive (!Card.isCardBackVisible);
			cardBack.gameObject.SetActive (Card.isCardBackVisible);
			Card.OnCardVisibleChange += OnCardBackVisibleChange;
		}

		shakeAnimator = new RotateShake (transform);

		// On the platform reported by isXboxOneX, the move effect's particle system gets a lower
		// particle cap, speed, size and emission rate.
		if (moveEffect != null && PersistentMonoSingleton<PlatformManager>.Instance.isXboxOneX ()) {
			ParticleSystem particles = moveEffect.transform.GetComponentInChildren<ParticleSystem> ();
			ParticleSystem.MainModule main = particles.main;
			main.maxParticles = 75;
			main.startSpeed = 1.2f;
			main.startSize = 0.15f;

			ParticleSystem.EmissionModule emission = particles.emission;
			emission.rateOverTime = 75;
		}

		// The move effect starts hidden until MoveEffectActive is called with true.
		MoveEffectActive (false);
	}

	protected override void SubscribeToModel() {
		Card.OnSetSpriteSortLayer += HandleOnSetSpriteSortLayer;
		base.SubscribeToModel ();
	}

	protected override void UnsubscribeFromModel() {
		Card.OnSetSpriteSortLayer -= HandleOnSetSpriteSortLayer;
		base.UnsubscribeFromModel ();
	}

	#endregion

    private void Update ()
    {
		// shakeAnimator is created in Init, so Init must run before the first Update.
		shakeAnimator.Update (Time.deltaTime);
	}

	public RBCard Card {
		get {
			return (RBCard)model;
		}
	}

	public virtual void SetSpriteSortLayer(string sortingLayerName) {
		spriteRenderer.sortingLayerName = sortingLayerName;
		OutlineRenderer.spriteRenderer.sortingLayerName = sortingLayerName;

		if (cardBack != null) {
			cardBack.sortingLayerName = sortingLayerName;
		}
	}

	#region Shake

	public void StartShake() {
		shakeAnimator.Start (2.5f, 75f, Vector3.forward);
	}

	public void EndShake() {
		shakeAnimator.End ();
	}

	#endregion

	#region Effect

	public void MoveEffectActive(bool flag = true) {
		if(moveEffect != null)
			moveEffect.SetActive (flag);
	}

	#endregion

	#region Flash

	public void Flash() {
		// Any running flash is completed first, so two flashes never overlap on one card.
		if (spriteFlashRenderer != null) {
			spriteFlashRenderer.Complete ();
		}
		SpriteRenderer spriteRend = cardFront.GetComponent<SpriteRenderer> ();
		// The flash targets whichever face is currently shown.
		if (Card.isCardBackVisible) {
			spriteRend = cardBack.GetComponentInChildren<SpriteRenderer> ();
		}
		spriteFlashRenderer = ObjectX.InstantiateAsChild<SpriteFlashRenderer> (MonoSingleton<RBAssetDatabase>.Instance.battleEffectDatabase.cardSpriteFlash, transform, true);
		spriteFlashRenderer.Init (transform, spriteRend);
		// Fades from opaque white to transparent over 0.3 seconds.
		spriteFlashRenderer.colorTween.Tween (Color.white, Color.white.SetAlpha (0f), .3f, ColorBlendMode.Normal);
	}

	#endregion

	#region Delegate

	private void OnCardBackVisibleChange(bool isVisible) {
		// Both faces must be assigned; the flash then highlights the newly shown face.
		if (cardFront != null && cardBack != null) {
			cardFront.SetActive (!isVisible);
			cardBack.gameObject.SetActive (isVisible);

			Flash ();
		}
	}

	private void HandleOnSetSpriteSortLayer(string layerName) {
		SetSpriteSortLayer (layerName);
	}

	#endregion
}
