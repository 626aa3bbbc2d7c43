/*
 * Draws a targeting arrow from startPosition to endPosition each frame: a line body with a wider
 * outline, a sprite head, and an optional icon near the tip. UpdateArrowRenderer first computes
 * one rotation from the two points. The body, head and icon steps all rely on that rotation, so it
 * must run first. Init only sets the energy-cost label.
 */
using UnityEngine;

public class TargetArrowRenderer : MonoBehaviour
{
    /// <summary>
    /// Every part is drawn at Z = -2.5 so the arrow sits in front of the board.
    /// </summary>
    private const float offsetZPos = 2.5f;

    public LineRenderer body;
    public LineRenderer outline;
    public SpriteRenderer arrow;
    public Transform iconTransform;
    public TMPro.TextMeshPro energyLabel;
    public Vector3 startPosition;
    public Vector3 endPosition;
    private Quaternion forwardRotation;

    // Settings --------------------------
    public float bodyStartWidth = 0.6f;
    public float bodyEndWidth = 1.0f;
    public Color bodyStartColor = Color.white;
    public Color bodyEndColor = Color.white;
    public Color outlineStartColor = Color.white;
    public Color outlineEndColor = Color.white;
    public float outlineSize = 0.1f;
    public float arrowSize = 1.0f;
    public float iconSize = 1.0f;
    public float arrowDistance = 0.25f;
    public float iconDistance = 0.15f;

    public void Init(int energyCost) {
        energyLabel.text = energyCost + "";
    }

    public void Update()
    {
        UpdateArrowRenderer();
    }

    protected virtual void UpdateArrowRenderer()
    {
        // Rotating -up onto (start - end) makes the rotated up vector a unit vector pointing from
        // start toward end. That gives the forward direction used by every placement below.
        forwardRotation = Quaternion.FromToRotation(-Vector3.up, (startPosition - endPosition));
        UpdateBodyAndOutline();
        UpdateBodyAndArrow();
        UpdateIconAndHeadPosition();
    }

    protected virtual void UpdateBodyAndOutline()
    {
        body.SetVertexCount(2);
        outline.SetVertexCount(2);

        body.SetPosition(0, startPosition.SetZ(-offsetZPos));
        outline.SetPosition(0, startPosition.SetZ(-offsetZPos));

        // The body stops arrowSize * 0.4 short of the end, 0.4 units with the defaults, so the
        // head sprite covers the tip instead of the line.
        body.SetPosition(1, endPosition.SetZ(-offsetZPos) - (forwardRotation * Vector3.up * arrowSize * 0.4f));
        outline.SetPosition(1, endPosition.SetZ(-offsetZPos) - (forwardRotation * Vector3.up * arrowSize * 0.4f));

        body.SetWidth(bodyStartWidth, bodyEndWidth);
        // The outline is widened by outlineSize at both ends, 0.7 and 1.1 with the defaults, so it
        // shows as a border behind the body.
        outline.SetWidth(bodyStartWidth + outlineSize, bodyEndWidth + outlineSize);

        arrow.transform.rotation = forwardRotation;
    }

    private void UpdateBodyAndArrow()
    {
        body.SetColors(bodyStartColor, bodyEndColor);
        outline.SetColors(outlineStartColor, outlineEndColor);
    }

    private void UpdateIconAndHeadPosition()
    {
        // The head is pulled back from the end by arrowSize * arrowDistance along the forward
        // direction, 0.25 with the defaults.
        arrow.transform.localPosition = (endPosition - (forwardRotation * Vector3.up * arrowSize * arrowDistance));
        arrow.transform.localScale = Vector3.one * arrowSize;
        arrow.transform.localPosition = arrow.transform.localPosition.SetZ(-offsetZPos);

        // The icon is optional; without it only the head is placed. Its offset back from the end
        // is iconDistance and does not scale with arrowSize.
        if (iconTransform != null) {
            iconTransform.localPosition = (endPosition - (forwardRotation * Vector3.up * iconDistance));
            iconTransform.localScale = Vector3.one * iconSize;
            iconTransform.localPosition = iconTransform.localPosition.SetZ(-offsetZPos);
        }
    }
}
