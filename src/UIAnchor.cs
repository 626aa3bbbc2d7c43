/*
 * Snaps the object's local position to a screen edge or corner once in Awake, using
 * ScreenDimension values. Edge anchors replace one axis, corner anchors replace x and y, and z is
 * always kept. An anchor type without a case leaves the position unchanged.
 */
using UnityEngine;

public class UIAnchor : MonoBehaviour {

	public AnchorType anchorType;
	
	private Transform cachedTransform;
	
	// Use this for initialization
	void Awake () {
		cachedTransform = transform;
		
		// Runs only once, so later changes to the screen bounds are not applied.
		switch(anchorType) {
		        case AnchorType.Top: 
		                cachedTransform.localPosition = new Vector3(cachedTransform.localPosition.x, ScreenDimension.screenTop, cachedTransform.localPosition.z);
		                break;

	            case AnchorType.Bottom: 
	                    cachedTransform.localPosition = new Vector3(cachedTransform.localPosition.x, ScreenDimension.screenBottom, cachedTransform.localPosition.z);
	                    break;

	            case AnchorType.Left: 
	                    cachedTransform.localPosition = new Vector3(ScreenDimension.screenLeft, cachedTransform.localPosition.y, cachedTransform.localPosition.z);
	                    break;

	            case AnchorType.Right: 
	                    cachedTransform.localPosition = new Vector3(ScreenDimension.screenRight, cachedTransform.localPosition.y, cachedTransform.localPosition.z);
	                    break;

                // Corners set both axes from the same bounds the edge cases use.
                case AnchorType.TopLeft: 
	                    cachedTransform.localPosition = new Vector3(ScreenDimension.screenLeft, ScreenDimension.screenTop, cachedTransform.localPosition.z);
	                    break;

                case AnchorType.TopRight: 
	                    cachedTransform.localPosition = new Vector3(ScreenDimension.screenRight, ScreenDimension.screenTop, cachedTransform.localPosition.z);
	                    break;

		}
	}
}
