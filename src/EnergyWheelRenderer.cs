/*
 * Shows a robot's energy as a segment wheel plus a number and relays cursor events. addListeners
 * subscribes to the model's energy events and syncs the display at once; removeListeners undoes it
 * for the same model. An energy change shows a floating number with the difference from the
 * displayed count, then sets the new value. Through the cursor interface the wheel is always
 * interactable, and each Cursor method raises its matching event.
 */
using CardGame;
using System;
using UnityEngine;

public class EnergyWheelRenderer : RBMVCView<RBRobot>, ICursorInteractable {
    Animator animator;
    EnergyWheelEnergyFillRenderer energyFillRenderer;
    TMPro.TextMeshPro textRenderer;

    public CollisionProxy collisionProxy { get; private set; }

    void Awake() {
        this.animator = GetComponent<Animator>();
        this.collisionProxy = GetComponentInChildren<CollisionProxy>();
        this.collisionProxy.Init(this);
    }

    /// <summary>
    /// Looked up lazily as the first matching child, inactive ones included; with no such child the
    /// [0] index throws.
    /// </summary>
    public EnergyWheelEnergyFillRenderer EnergyFillRenderer {
        get {
            if(this.energyFillRenderer == null) {
                this.EnergyFillRenderer = GetComponentsInChildren<EnergyWheelEnergyFillRenderer>(true)[0];
            }

            return this.energyFillRenderer;
        }

        set {
            this.energyFillRenderer = value;
        }
    }

    /// <summary>
    /// Same lazy lookup as EnergyFillRenderer, for the first TextMeshPro child.
    /// </summary>
    public TMPro.TextMeshPro TextRenderer {
        get {
            if(this.textRenderer == null) {
                this.TextRenderer = GetComponentsInChildren<TMPro.TextMeshPro>(true)[0];
            }

            return this.textRenderer;
        }

        set {
            this.textRenderer = value;
        }
    }

    public void SetEnergy(int value) {
        this.EnergyFillRenderer.SetEnergy(value);
        this.TextRenderer.text = value.ToString();
    }
    public void SetTemporaryEnergy(int value) {
        this.EnergyFillRenderer.SetSpendEnergy(value);
    }

    public void ShowEnergyRiser(int value) {
        // Takes a pooled "FloatNumber" and places it 1.5 units above the wheel.
        GameObject number = RBBattlefieldView.poolManager.retrievePoolInstance("FloatNumber").gameObject;
        number.transform.position = this.transform.position.AddY(1.5f);
        number.GetComponent<FloatNumber>().Init(value);
    }

    void HandleOnChangeEnergy(int energy) {
        // 7480 - bug fix
        var energyChange = energy - this.EnergyFillRenderer.currentEnergy;
        if(energyChange != 0) {
            this.ShowEnergyRiser(energyChange);
        }
        this.SetEnergy(energy);
    }

    void HandleOnChangeTemporarySpendEnergy(int spendEnergy) {
        this.SetTemporaryEnergy(spendEnergy);
    }

    void HandleOnLowEnergy() {
        this.animator.Play("NoEnergy");
    }

    public void addListeners() {
        model.OnChangeEnergy += HandleOnChangeEnergy;
        model.OnChangeTemporarySpendEnergy += HandleOnChangeTemporarySpendEnergy; //subscribes here. robot does all the outside-facing direct logic checking.
        model.OnLowEnergy += HandleOnLowEnergy;
        // The first sync usually starts from a count of 0, so a robot that begins with energy
        // shows a riser for its full amount.
        this.HandleOnChangeEnergy(this.model.Energy); // 7621 - fixes HUD glitch where energy doesnt render properly upon scene start
    }

    /// <summary>
    /// Must run with the same model as addListeners, or the handlers stay on the old model.
    /// </summary>
    public void removeListeners() {
        model.OnChangeEnergy -= HandleOnChangeEnergy;
        model.OnChangeTemporarySpendEnergy -= HandleOnChangeTemporarySpendEnergy;
        model.OnLowEnergy -= HandleOnLowEnergy;
    }

    /* ICURSORINTERACTABLE INTERFACE METHODS */

    public event Action<bool> OnChangeIsInteractable;

    /// <summary>
    /// Always true, so OnChangeIsInteractable is never raised here.
    /// </summary>
    public bool IsInteractable { get { return true; } }

    public event Action<CardGameCursor> OnCursorDown;
    public event Action<CardGameCursor> OnCursorHold;
    public event Action<CardGameCursor> OnCursorUp;
    public event Action<CardGameCursor> OnCursorOver;
    public event Action<CardGameCursor> OnCursorStay;
    public event Action<CardGameCursor> OnCursorExit;

    public virtual void CursorDown(CardGameCursor cursor){
        if(this.OnCursorDown != null) this.OnCursorDown(cursor);
    }

    public virtual void CursorHold(CardGameCursor cursor){
        if(this.OnCursorHold != null) this.OnCursorHold(cursor);
    }

    public virtual void CursorUp(CardGameCursor cursor){
        if(this.OnCursorUp != null) this.OnCursorUp(cursor);
    }

    public virtual void CursorOver(CardGameCursor cursor){
        if(this.OnCursorOver != null) this.OnCursorOver(cursor);
    }

    public virtual void CursorStay(CardGameCursor cursor){
        if(this.OnCursorStay != null) this.OnCursorStay(cursor);
    }

    public virtual void CursorExit(CardGameCursor cursor){
        if(this.OnCursorExit != null) this.OnCursorExit(cursor);
    }
}
