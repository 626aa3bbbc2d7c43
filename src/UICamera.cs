/*
 * Static access to the scene's UICamera, its Camera and a child ScreenFade, each found on first
 * use and cached in static fields. A destroyed cached object compares equal to null in Unity, so
 * the next access looks it up again.
 */
using UnityEngine;

public class UICamera : MonoBehaviour {
    private static ScreenFade _screenFade;
    private static Camera _menuCamera = null;
	private static UICamera instance = null;

	public static UICamera Instance {
              get {
                    if (instance == null) {
                         instance = FindObjectOfType<UICamera>();
                     }
                  return instance;
           }
    }

    public static Camera menuCamera
    {
        get {
            if (_menuCamera == null)
                _menuCamera = Instance.GetComponent<Camera>();
            return _menuCamera;
        }
    }
	
    public static ScreenFade screenFade {
        get {
            if (_screenFade == null)
                _screenFade = Instance.GetComponentInChildren<ScreenFade>();
            return _screenFade;
        }
    }

    /// <summary>
    /// Draws the camera's view in the editor as a red box at 90% of the orthographic width and
    /// height, spanning near to far plane. Size 5 at aspect 16:9 gives a box of 16 by 9 units.
    /// </summary>
    private void OnDrawGizmos() {
     
        var targetCamera = GetComponent<Camera>();
        Matrix4x4 oldMatrix = Gizmos.matrix;
        Color oldColor = Gizmos.color;
     
        Gizmos.matrix = Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one);
        float distance = targetCamera.farClipPlane - targetCamera.nearClipPlane;
        float z = (targetCamera.farClipPlane + targetCamera.nearClipPlane) * .5f;
     
        float width = targetCamera.orthographicSize * 2f * targetCamera.aspect;
        float height = targetCamera.orthographicSize * 2f;
     
        Gizmos.color = Color.red;
        Gizmos.DrawWireCube(new Vector3(0f,0f,z), new Vector3(width * 0.9f, height * 0.9f, distance));
     
        Gizmos.color = oldColor;
        Gizmos.matrix = oldMatrix;
    }
}
