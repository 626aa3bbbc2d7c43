/*
 * Abstract base view for a circuit slot, bound to an RBCircuitLayoutSlot model, that turns the
 * model's events into fuel-fill visuals, particles and sound. ChangeModel passes the model on to
 * the shared renderer and records this transform on the model. SubscribeToModel and
 * UnsubscribeFromModel pair each model event with a handler, and most handlers forward to
 * outcomeFillRenderer using cyan for gains and light red for losses. Subclasses supply the attack,
 * top and boost flags and the info pop-up data, while the pop-up anchor is looked up lazily from a
 * child object.
 */
using CardGame;
using UnityEngine;

public abstract class RBCircuitLayoutSlotView : CardGameLayoutSlotView<RBCircuitLayoutSlot>, IInfoPopUpInteractable
{
	public abstract bool isAttack { get; }
	public abstract bool isTop { get; }
	public abstract bool isBoost { get; }

	public RBCircuitLayoutSlotViewRenderer renderer;
	public RBRobotSlotView robotSlotView { get; private set; }
	public RBSlotFuelFillRenderer outcomeFillRenderer;

	public ParticleSystem explosionEmitter;
	public ParticleSystem debrisEmitter;
	public ParticleSystem slotFilledEmitter;

	/// <summary>
	/// Cyan marks gains and the player's own locks; negativeColor marks losses and opposing locks.
	/// </summary>
	private Color positiveColor = new Color(0f, 1f, 1f);
	private Color negativeColor = new Color(1f, 85f / 255f, 80f / 255f);

	protected override void Awake()
	{
		base.Awake();
		// Searched up the parent chain, so subclasses that read robotSlotView need this slot
		// placed under an RBRobotSlotView.
		this.robotSlotView = base.GetComponentInParent<RBRobotSlotView>();
		// A zero current and zero temporary value hide every outcome cell, so the overlay starts
		// empty.
		this.outcomeFillRenderer.SetTempFuelValue(0, 0, this.negativeColor);

		// Only when isXboxOneX reports true does the filled-slot burst get these denser, smaller
		// and shorter-lived settings; otherwise the emitter keeps its prefab values.
		if (this.slotFilledEmitter != null && PersistentMonoSingleton<PlatformManager>.Instance.isXboxOneX())
		{
			// Unity's particle module structs write through to the system, so setting their fields
			// takes effect without assigning the modules back.
			var emission = this.slotFilledEmitter.emission;
			emission.rateOverTime = 100f;
			var main = this.slotFilledEmitter.main;
			main.maxParticles = 100;
			main.startSize = 0.15f;
			main.startSpeed = 2.5f;
			main.startLifetime = 0.75f;
		}
	}

	public override void ChangeModel(RBCircuitLayoutSlot model)
	{
		// The renderer is rebound to the same model, null included, so both views always track one
		// model.
		base.ChangeModel(model);
		this.renderer.ChangeModel(model);
		if (model != null)
		{
			// Lets code holding only the model find this slot's transform.
			model.viewTransform = base.transform;
		}
	}

	protected override void SubscribeToModel()
	{
		base.SubscribeToModel();
		// Each handler added here has a matching removal in UnsubscribeFromModel; adding one
		// without the other leaves it attached to a previous model.
		this.model.OnSetX2 += this.OnSetX2;
		this.model.OnExplode += this.OnExplode;
		this.model.OnShowOverchargedTempValue += this.OnShowOverchargedTempValue;
		this.model.OnShowRandomOutcome += this.OnShowRandomOutcome;
		this.model.OnShowRandomHackOutcome += this.OnShowRandomHackOutcome;
		this.model.OnShowLockOutcome += this.OnShowLockOutcome;
		this.model.OnOutcomeValueChanged += this.OnOutcomeValueChanged;
		this.model.OnClearOutcomeValue += this.OnClearOutcomeValue;
		this.model.OnTempConsumedValueChanged += this.OnTempConsumedValueChanged;
	}

	protected override void UnsubscribeFromModel()
	{
		base.UnsubscribeFromModel();
		this.model.OnSetX2 -= this.OnSetX2;
		this.model.OnExplode -= this.OnExplode;
		this.model.OnShowOverchargedTempValue -= this.OnShowOverchargedTempValue;
		this.model.OnShowRandomOutcome -= this.OnShowRandomOutcome;
		this.model.OnShowRandomHackOutcome -= this.OnShowRandomHackOutcome;
		this.model.OnShowLockOutcome -= this.OnShowLockOutcome;
		this.model.OnOutcomeValueChanged -= this.OnOutcomeValueChanged;
		this.model.OnClearOutcomeValue -= this.OnClearOutcomeValue;
		this.model.OnTempConsumedValueChanged -= this.OnTempConsumedValueChanged;
	}

	protected override void HandleOnSlotFilled(ISlottable newSlottedObject, bool isShortCircuit)
	{
		if (this.slotFilledEmitter != null)
		{
			this.slotFilledEmitter.Play();
		}
	}

	/// <summary>
	/// Does nothing here; the empty sprite and fill reset come from the renderer's own
	/// OnSlotEmptied subscription.
	/// </summary>
	protected override void HandleOnSlotEmptied(ISlottable newSlottedObject)
	{}

	private void OnTempConsumedValueChanged(int fuelValue, int value)
	{
		// Passes model.isX2 so the overlay is drawn halved with an odd cell in doubled mode.
		this.outcomeFillRenderer.SetTempFuelValue(fuelValue, value, this.negativeColor, this.model.isX2);
	}

	private void OnShowRandomOutcome(bool showOutcome, bool positive = true)
	{
		Color color = positive ? this.positiveColor : this.negativeColor;
		this.outcomeFillRenderer.ShowGlitchOutcome(showOutcome, color);
	}

	private void OnShowRandomHackOutcome(int startValue, int value, bool show)
	{
		// Gains sweep upward from startValue with the positive color; losses sweep the consumed
		// range downward using the inverse mode.
		if (value > 0)
		{
			this.outcomeFillRenderer.ShowRandomOutcome(show, startValue, value, this.positiveColor, false);
		}
		else
		{
			// Example: startValue 4 and value -3 give outcomeValue 3 and fuelValue 1, clamped to 0
			// through model.FuelValue before the sweep starts.
			int outcomeValue = Mathf.Abs(value);
			int fuelValue = startValue - outcomeValue;
			fuelValue = Mathf.Clamp(fuelValue, 0, this.model.FuelValue);
			this.outcomeFillRenderer.ShowRandomOutcome(show, fuelValue, outcomeValue, this.negativeColor, true);
		}
	}

	private void OnShowLockOutcome(int fuelValue, bool show, bool isMine)
	{
		Color color = isMine ? this.positiveColor : this.negativeColor;
		this.outcomeFillRenderer.ShowLockOutcome(show, fuelValue, color);
	}

	private void OnShowOverchargedTempValue(int value)
	{
		this.outcomeFillRenderer.ShowOverchargeTempValue(value);
	}

	private void OnOutcomeValueChanged(int startIndex, int value, bool show)
	{
		// Zero is treated as a loss and uses the negative color.
		Color color = value > 0 ? this.positiveColor : this.negativeColor;
		if (show)
		{
			this.outcomeFillRenderer.SetOutcomeFuelValue(startIndex, value, color);
		}
		else
		{
			// With a zero outcome, no index matches, so every outcome cell is hidden.
			this.outcomeFillRenderer.SetOutcomeFuelValue(0, 0, color);
		}
	}

	private void OnClearOutcomeValue()
	{
		this.outcomeFillRenderer.ClearOutcome();
	}

	private void OnExplode()
	{
		MonoSingleton<AudioManager>.Instance.PlaySFX(MonoSingleton<AudioDatabase>.Instance.FuelExplode, MonoSingleton<AudioDatabase>.Instance.FuelExplodeLevel, false);
		this.explosionEmitter.Play();
		this.debrisEmitter.Play();
	}

	private void OnSetX2(bool isX2)
	{
		// The renderer reads model.isX2 itself to choose single or doubled display of the current
		// fuel value.
		this.renderer.UpdateFillRendererValue(this.model.FuelValue);
	}

	#region IInfoPopUpInteractable
	protected InfoPopUpAnchor _popUpAnchor;

	public bool isPopUpInteractable
	{
		get
		{
			return true;
		}
	}

	public virtual InfoPopUpAnchor popUpAnchor
	{
		get
		{
			// Resolved once from a direct child named InfoPopUpAnchor and cached; later reads
			// return the cached component.
			if (this._popUpAnchor == null)
			{
				this._popUpAnchor = base.transform.Find("InfoPopUpAnchor").GetComponent<InfoPopUpAnchor>();
				if (this._popUpAnchor == null)
				{
					Debug.LogError("Pop Up Interactable '" + base.name + "' doesn't have a Pop Up Anchor.");
				}
			}
			return this._popUpAnchor;
		}
	}

	/// <summary>
	/// Every circuit slot reports the LayoutSlot pop-up type with a world-space anchor.
	/// </summary>
	public InfoPopUpType popUpType
	{
		get
		{
			return InfoPopUpType.LayoutSlot;
		}
	}

	public InfoPopUpAnchorType popUpAnchorType
	{
		get
		{
			return InfoPopUpAnchorType.World;
		}
	}

	/// <summary>
	/// Subclasses build the pop-up content, such as a title and description.
	/// </summary>
	public abstract object infoData
	{
		get;
	}
	#endregion
}
