// Stand-in for the Unity engine: Camera. Nothing is rendered; the conversions between screen, viewport and
// world points are computed from the camera's transform (position and rotation) and its projection:
// orthographicSize for an orthographic camera, fieldOfView for a perspective one.
using System;

namespace UnityEngine {
	public class Camera : Behaviour {
		public bool orthographic;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public RenderTexture targetTexture;
		float fixedAspect = -1f;

		// The first enabled camera of the active scene objects whose object is tagged "MainCamera".
		public static Camera main {
			get {
				foreach (Camera c in FindObjectsOfType<Camera>()) if (c.isActiveAndEnabled && c.gameObject.tag == "MainCamera") return c;
				return null;
			}
		}

		// The whole screen, or the target texture when there is one.
		public int pixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
		public int pixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }

		// Width over height of the camera's pixels unless set.
		public float aspect {
			get { return fixedAspect > 0f ? fixedAspect : pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f; }
			set { fixedAspect = value; }
		}

		public void Render() { }

		// Half the view's height at the given distance in front of the camera.
		float HalfHeight(float distance) {
			return orthographic ? orthographicSize : distance * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position) {
			float h = HalfHeight(position.z);
			Vector3 local = new Vector3((position.x * 2f - 1f) * h * aspect, (position.y * 2f - 1f) * h, position.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToViewportPoint(Vector3 position) {
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float h = HalfHeight(local.z);
			if (h == 0f) return new Vector3(0.5f, 0.5f, local.z);
			return new Vector3(local.x / (h * aspect) * 0.5f + 0.5f, local.y / h * 0.5f + 0.5f, local.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 position) {
			return new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z);
		}

		public Vector3 ViewportToScreenPoint(Vector3 position) {
			return new Vector3(position.x * pixelWidth, position.y * pixelHeight, position.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }
		public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }

		// From the near plane: straight ahead for an orthographic camera, away from the eye for a perspective one.
		public Ray ViewportPointToRay(Vector3 position) {
			Vector3 origin = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			Vector3 direction = orthographic ? transform.rotation * Vector3.forward : origin - transform.position;
			return new Ray(origin, direction);
		}

		public Ray ScreenPointToRay(Vector3 position) { return ViewportPointToRay(ScreenToViewportPoint(position)); }
	}
}
