/*
 * Each frame forces its SpriteRenderer's alpha to alphaValue while keeping the RGB, overriding
 * alpha set elsewhere.
 */
using UnityEngine;

public class RBSlotFuelFillRendererCellView : MonoBehaviour
{
	[SerializeField]
	public float alphaValue;
	private SpriteRenderer spriteRenderer;

	private void Awake()
	{
		this.spriteRenderer = base.GetComponent<SpriteRenderer>();
	}

	private void Update()
	{
		this.spriteRenderer.color = this.spriteRenderer.color.SetAlpha(this.alphaValue);
	}
}
