/*
 * A pooled world-space label that shows a number or a message at a multiple of its prefab scale.
 * Awake records the starting scale, so every SetLabelText scales from it rather than compounding.
 * SetMessage also resets the colours and plays "FloatNumber_01", and OnAnimationEnd returns the
 * object through PoolInstance.kill.
 */
using System;
using UnityEngine;

public class ScaleNumber : MonoBehaviour {

	private Color32 darkBlueColor = new Color32(1, 54, 18, 255);

	private bool isActive = false;
	private Color textColor;
	private Color outlineColor;

	private TMPro.TextMeshPro numberLabel = null;
	private PoolInstance poolInstance;
	private Vector3 initialScale;

	private Animator animator;

#region Unity Lifecycle

	void Awake() {
		numberLabel = GetComponentInChildren<TMPro.TextMeshPro>();
		numberLabel.fontMaterial = numberLabel.fontSharedMaterial;
		animator = GetComponent<Animator>();
		poolInstance = GetComponent<PoolInstance>();
		initialScale = transform.localScale;
	}

	#endregion

	#region Public methods

	/// <summary>
	/// Sets only the text, at base scale. It neither recolours nor starts the animation.
	/// </summary>
	public void Init(Int32 value) {
		isActive = true;
		SetLabelText(value.ToString(), 1f);
	}

	public void SetMessage(string message)
	{
		SetMessage(message, 1f);
	}

	public void SetMessage(string message, Single scale) {
		isActive = true;
		SetColor(Color.white, darkBlueColor);
		SetLabelText(message, scale);
		animator.Play("FloatNumber_01");
	}

	/// <summary>
	/// Writes straight to the label as well as storing the colours, so it takes effect at once.
	/// Called after SetMessage, it overrides the white-on-dark default.
	/// </summary>
	public void SetColor(Color textColor, Color outlineColor) {
		this.textColor = textColor;
		this.outlineColor = outlineColor;
		numberLabel.color = textColor;
		numberLabel.outlineColor = outlineColor;
	}

	#endregion

	#region Private methods

	void OnAnimationEnd() {
		isActive = false;
		poolInstance.kill();
	}

	public void SetLabelText(string text, Single scale) {
		transform.localScale = initialScale * scale;
		numberLabel.text = text;
	}

	#endregion

}
