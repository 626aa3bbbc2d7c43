/*
 * Shows a named outline preset by setting both the color and the sprite of the SpriteRenderer on
 * the same GameObject; Init must run first because it fetches that renderer.
 */
using UnityEngine;
using CardGame.Utils;
using CardGame;

public class OutlineRenderer : MonoBehaviour
{
	public OutlinePresetSet outlinePresetSet;

	public SpriteRenderer spriteRenderer { get; private set; }

	public void Init()
	{
		this.spriteRenderer = this.GetComponent<SpriteRenderer> ();
		this.SetOutline(OutlinePresetName.Normal);
	}


	public void SetOutline(string presetName)
	{
		OutlinePreset preset = this.outlinePresetSet.GetOutline(presetName);
		this.spriteRenderer.color = preset.outlineColor;
		this.spriteRenderer.sprite = this.outlinePresetSet.RetrieveOutlineSpriteByPreset(preset);
	}
		
}
