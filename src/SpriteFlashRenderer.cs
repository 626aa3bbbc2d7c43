/*
 * A flash effect that follows a parent transform at an offset and, each frame, sets its material
 * colour from a colour tween; when the tween finishes it completes the effect, which by default
 * destroys it. Init must run before the first Update, because Loop uses the renderer, tween and
 * parent set there.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class SpriteFlashRenderer : EffectsBase
{
    SpriteRenderer spriteRenderer;
    
    [HideInInspector]
    public ColorTween colorTween;

    public Vector3 positionOffset;
    Transform parentTransform;

    Material Material;
	
	/// <summary>
	/// On first read, caches the renderer's material instance and seeds its _ReplaceColor from the
	/// tween's current value; later reads return the cache.
	/// </summary>
	public Material material
	{
		get
		{
			if(Material == null)
			{
				material = spriteRenderer.material;
                material.SetColor("_ReplaceColor", colorTween.currentValue);
			}
			return Material;
		}
		set
		{
			Material = value;
		}
	}

    public void Init(Transform parentTransform)
    {
        this.parentTransform = parentTransform;

        spriteRenderer = GetComponent<SpriteRenderer>();
        
        colorTween = new ColorTween(string.Empty);
        // The tween's completion ends the effect.
        colorTween.OnComplete += HandleOnCompleteColorTween;

        base.Init();
    }

    public void Init(Transform parentTransform, SpriteRenderer parentSpriteRenderer)
    {
        Init(parentTransform);
        // Copies the parent's sprite once; later sprite changes on the parent are not followed.
        spriteRenderer.sprite = parentSpriteRenderer.sprite;
    }

    public override void Loop(float deltaTime)
    {
        transform.position = parentTransform.position + positionOffset;

		material.color = colorTween.Loop(deltaTime);
        
        base.Loop(deltaTime);
    }

    void HandleOnCompleteColorTween()
    {
        Complete();
    }
}
