/*
 * Shows one circuit's value on a badge and reacts to events from the circuit model. Awake finds
 * the text, badge animator and parent slot view, and InitValueRenderer supplies the layout used to
 * place completion effects. SubscribeToModel hooks the harmony, disharmony, value, filled-slot and
 * stealth events. Value changes pulse the badge and rewrite the text. Filled-slot changes swap the
 * complete and not-complete sprites, and when the model reports complete they spawn three effects
 * and a floating message.
 */
using System;
using TMPro;
using UnityEngine;

public class RBCircuitValueRenderer : RBMVCView<RBCircuitLayout>
{
    TextMeshPro circuitValueRenderer;
    public SpriteRenderer notCompleteSprite;
    public SpriteRenderer completeSprite;
    public ParticleSystem completeParticles;
    public GameObject harmonyAnimator;
    public GameObject disharmonyAnimator;

    /// <summary>
    /// Set only through InitValueRenderer. HandleOnNumberOfFilledSlotsChanged reads its slots and
    /// wire, so it must be set before a filled-slot event arrives while the model is complete.
    /// </summary>
    private RBCircuitLayoutView circuitLayoutView;
    private RBRobotSlotView robotSlotView;

    private Animator badgeAnimator;

    protected override void Awake()
    {
        circuitValueRenderer = GetComponentInChildren<TextMeshPro>();

        badgeAnimator = GetComponent<Animator>();

        // Both overlays start hidden. OnHarmonyChange and OnDisharmonyChange then show and hide
        // them from the event flag.
        harmonyAnimator.SetActive(false);
        disharmonyAnimator.SetActive(false);

        robotSlotView = GetComponentInParent<RBRobotSlotView>();

        base.Awake();
    }

    public void InitValueRenderer(RBCircuitLayoutView circuitLayoutView)
    {
        this.circuitLayoutView = circuitLayoutView;
    }

    protected override void SubscribeToModel()
    {
        model.OnHarmonyChange += OnHarmonyChange;
        model.OnDisharmonyChange += OnDisharmonyChange;
        model.OnCircuitValueChanged += HandleOnChangeCircuitValue;
        model.OnNumberOfFilledSlotsChanged += HandleOnNumberOfFilledSlotsChanged;
        model.OnSetStealthActive += HandleOnSetStealthActive;

        // Refreshes the text and badge right away, so a model that already has a value or filled
        // slots is drawn without waiting for an event.
        ChangeValue();
        ChangeBadgeState();

        base.SubscribeToModel();
    }

    protected override void UnsubscribeFromModel()
    {
        model.OnHarmonyChange -= OnHarmonyChange;
        model.OnDisharmonyChange -= OnDisharmonyChange;
        model.OnCircuitValueChanged -= HandleOnChangeCircuitValue;
        model.OnNumberOfFilledSlotsChanged -= HandleOnNumberOfFilledSlotsChanged;
        model.OnSetStealthActive -= HandleOnSetStealthActive;

        ChangeValue();
        ChangeBadgeState();

        base.UnsubscribeFromModel();
    }

    protected virtual void HandleOnChangeCircuitValue(int newCircuitValue)
    {
        ChangeValue();
    }

    private void HandleOnSetStealthActive(bool isStealthActive)
    {
        UpdateCircuitValue();
    }

    protected void HandleOnNumberOfFilledSlotsChanged(int _numberOfFilledSlots)
    {
        ChangeBadgeState();

        // One effect goes at each slot and one at the wire's value renderer, each shifted -1.5 on
        // Z. The message goes at the midpoint of the two slots, shifted -2.5 on Z.
        if (model.IsComplete)
        {
            GameObject circuitCompletedFX = UnityEngine.Object.Instantiate(MonoSingleton<RAssetDatabase>.Instance.battleObjectDatabase.circuitCompletedFX);
            circuitCompletedFX.transform.position = circuitLayoutView.topSlot.transform.position.AddZ(-1.5f);

            GameObject circuitCompletedFX2 = UnityEngine.Object.Instantiate(MonoSingleton<RAssetDatabase>.Instance.battleObjectDatabase.circuitCompletedFX);
            circuitCompletedFX2.transform.position = circuitLayoutView.bottomSlot.transform.position.AddZ(-1.5f);

            GameObject circuitCompletedFX3 = UnityEngine.Object.Instantiate(MonoSingleton<RAssetDatabase>.Instance.battleObjectDatabase.circuitCompletedFX);
            circuitCompletedFX3.transform.position = circuitLayoutView.circuitWireView.valueRenderer.transform.position.AddZ(-1.5f);

            Vector3 completePos = CustomMath.CalculateCenterPosition(circuitLayoutView.topSlot.transform.position, circuitLayoutView.bottomSlot.transform.position);
            Vector3 instantiatePosition = completePos.AddZ(-2.5f);

            FloatNumber floatNumber = BattleEffectDatabase.InstantiateFloatNumber(instantiatePosition);

            // Picks the attack or defence key from model.IsAttack and upper-cases the localized
            // text before showing it.
            floatNumber.SetMessage(MonoSingleton<LocalizedTextDatabase>.Instance.Get(model.IsAttack ? "rb_attack_complete" : "rb_defence_complete").ToUpper(), 0.75f);
        }
    }

    public void PulseBadge()
    {
        badgeAnimator.Play("Pulse");
    }

    private void ChangeValue()
    {
        PulseBadge();
        UpdateCircuitValue();
    }

    private void ChangeBadgeState()
    {
        UpdateCircuitValue();

        // The badge counts as complete only at exactly two filled slots; any other count,
        // including zero, shows the not-complete sprite. The particles replay every time this runs
        // with two slots, including on subscribe.
        if (model.NumFilledSlots == 2)
        {
            notCompleteSprite.gameObject.SetActive(false);
            completeSprite.gameObject.SetActive(true);
            completeParticles.Play();
        }
        else
        {
            notCompleteSprite.gameObject.SetActive(true);
            completeSprite.gameObject.SetActive(false);
        }
    }


    public void SetRendererColor(Color color)
    {
        this.circuitValueRenderer.color = color;
    }

    private void OnHarmonyChange(bool inHarmony)
    {
        if (inHarmony)
        {
            // The floating bonus is half the circuit value with integer division, so 7 shows 3. It
            // appears only when harmony turns on, not when it turns off.
            int harmonyValue = model.CircuitValue / 2;
            FloatNumber floatNumber = BattleEffectDatabase.InstantiateFloatNumber(circuitValueRenderer.transform.position);
            floatNumber.Init(harmonyValue);
        }

        harmonyAnimator.SetActive(inHarmony);
    }

    private void OnDisharmonyChange(bool inDisharmony)
    {
        disharmonyAnimator.SetActive(inDisharmony);
    }

    private void UpdateCircuitValue()
    {
        // "?" replaces the number only while both flags hold. A stealthy circuit that is not
        // complete still shows its value.
        if (model.HasToShowStealth && model.IsComplete)
        {
            circuitValueRenderer.text = "?";
        }
        else
        {
            circuitValueRenderer.text = model.CircuitValue.ToString();
        }
    }
}
