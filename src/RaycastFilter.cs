/*
 * Limits UI hits to a 2D collider on the same object: a canvas raycast counts only where
 * Physics2D.OverlapPoint returns that collider, and every point counts when there is none.
 */
using UnityEngine;

public class RaycastFilter : MonoBehaviour, ICanvasRaycastFilter
{
	private RectTransform rectTransform;
	private Collider2D collider2D;

	public void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
		collider2D = GetComponent<Collider2D>();
    }
 
    public bool IsRaycastLocationValid(Vector2 screenPosition, Camera raycastEventCamera)
    {
		if (collider2D == null)
			return true;

		var worldPoint = raycastEventCamera.ScreenToWorldPoint(screenPosition);
		return collider2D == Physics2D.OverlapPoint(worldPoint);
    }
}
