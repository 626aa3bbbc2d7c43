/*
 * Rescales a RectTransform when Init is called, so its world size follows a chosen rule whatever
 * the parents' scale. ScaleToFit shrinks it to fit within 95 percent of the screen width but never
 * enlarges it, Original gives it a world scale of 1, and None leaves it alone.
 */
using UnityEngine;

public class UIContainer : MonoBehaviour
{
    private const float marginScale = 0.95f;

    public enum ScaleMode
    {
        ScaleToFit,
        Original,
        None
    }

    public ScaleMode scaleMode = ScaleMode.None;

    private Vector3 initialScale;
    private RectTransform rectTransform;

    public void Init()
    {
        rectTransform = GetComponent<RectTransform>();
        initialScale = rectTransform.localScale;
        if (scaleMode == ScaleMode.ScaleToFit)
        {
            float scale = ScreenDimension.CurrentResolutionScreenWidth * marginScale / rectTransform.sizeDelta.x;
            // A 2000-wide container on a 1000-wide screen gives 1000 * 0.95 / 2000 = 0.475; a
            // factor above 1 is held at 1.
            scale = Mathf.Clamp01(scale);
            SetGlobalScale(scale);
        }
        else if (scaleMode == ScaleMode.Original)
        {
            SetGlobalScale(1);
        }
    }

    private void SetGlobalScale(float scale)
    {
        Vector3 currentScale = rectTransform.lossyScale;
        Vector3 desiredScale = initialScale * scale;
        // lossyScale already includes the initial local scale, so the result is scale divided by
        // the parents' scale: parent 0.5 and scale 1 give localScale 2.
        rectTransform.localScale = new Vector3(desiredScale.x / currentScale.x, desiredScale.y / currentScale.y, desiredScale.z / currentScale.z);
    }
}
