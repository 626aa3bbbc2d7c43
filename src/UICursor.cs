/*
 * Makes a cursor pulse by growing it by a fixed amount taken from the asset database's cursor
 * scale settings. Awake turns the configured size increase into a scale factor, relative to the
 * cursor's normal size and its parent's world scale. Update advances a timer that wraps every
 * period, passes it through an animation curve, and lerps the scale between 1 and that maximum.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICursor : MonoBehaviour
{
    private Vector2 maxScale;
    private float currentTime;
    private Vector2 parentScale;

    private void Awake()
    {
        Vector2 normalImageSize = GetNormalSize();
        parentScale = transform.parent.lossyScale;
        CursorScale cursorScaleData = MonoSingleton<RAssetDatabase>.Instance.panelDatabase.CursorScale;
        // With a normal width of 100, an increase of 20 and a parent scale of 1, the maximum x
        // scale is 20 / 100 / 1 + 1 = 1.2.
        maxScale = new Vector2(
            (cursorScaleData.SizeIncrease.x / normalImageSize.x) / parentScale.x,
            (cursorScaleData.SizeIncrease.y / normalImageSize.y) / parentScale.y) + Vector2.one;
    }

    private void Update()
    {
        CursorScale cursorScaleData = MonoSingleton<RAssetDatabase>.Instance.panelDatabase.CursorScale;
        currentTime += Time.deltaTime;
        if (currentTime >= cursorScaleData.Time)
        {
            // Subtracting the period instead of resetting to zero keeps the leftover time, so the
            // cycle does not drift.
            currentTime -= cursorScaleData.Time;
        }
        float lerpValue = cursorScaleData.Curve.Evaluate(Mathf.Clamp01(currentTime / cursorScaleData.Time));
        // Vector2.Lerp clamps the curve value to 0..1, so the scale stays between 1 and the
        // maximum.
        this.transform.localScale = Vector2.Lerp(Vector2.one, maxScale, lerpValue);
    }

    /// <summary>
    /// Tries RectTransform, then SpriteRenderer, then the Image texture.
    /// </summary>
    private Vector2 GetNormalSize()
    {
        RectTransform rectTransform = GetComponent<RectTransform>();
        if (rectTransform != null)
        {
            return rectTransform.sizeDelta;
        }
        SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
        if (spriteRenderer != null)
        {
            Vector2 spriteBounds = spriteRenderer.bounds.size;
            float PPU = spriteRenderer.sprite.pixelsPerUnit;
            // Bounds are in world units; multiplying by pixels per unit gives a size in pixels.
            return spriteBounds * PPU;
        }
        Texture texture = GetComponent<Image>().mainTexture;
        return new Vector2(texture.width, texture.height);
    }
}
