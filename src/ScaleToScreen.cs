/*
 * Stretches the object across the main orthographic camera's full view width, with height at nine
 * sixteenths of that width.
 */
using UnityEngine;

public class ScaleToScreen : MonoBehaviour {

	// Use this for initialization
	void Start () {
		float orthoHeight = Camera.main.orthographicSize * 2;
		float orthoWidth = orthoHeight * Screen.width / Screen.height;
		float height = orthoWidth * 0.5625f;//ratio 16:9 
		this.transform.localScale = new Vector3(orthoWidth, height, 1);
	}
	
}
