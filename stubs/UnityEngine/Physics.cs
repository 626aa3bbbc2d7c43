// Stand-in for the Unity engine: colliders and the physics queries over them. There is no simulation; a
// query looks at the enabled colliders of the active objects in the scene, placed by their transforms.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public struct RaycastHit {
		internal Collider m_Collider;
		internal Vector3 m_Point;
		internal float m_Distance;

		public Collider collider { get { return m_Collider; } }
		public Transform transform { get { return m_Collider != null ? m_Collider.transform : null; } }
		public Vector3 point { get { return m_Point; } set { m_Point = value; } }
		public float distance { get { return m_Distance; } set { m_Distance = value; } }
	}

	public class Collider : Component {
		public bool enabled = true;

		// Where the ray first enters the collider; a ray that starts inside does not hit it, as in Unity.
		internal virtual bool Intersect(Ray ray, out float distance) { distance = 0f; return false; }

		// The world box around a box given in c's own space.
		internal static Bounds BoxBounds(Component c, Vector3 center, Vector3 size) {
			Vector3 half = size * 0.5f, scale = c.transform.lossyScale, pos = c.transform.position;
			Quaternion rot = c.transform.rotation;
			Bounds b = new Bounds(pos + rot * Vector3.Scale(scale, center), Vector3.zero);
			for (int i = 0; i < 8; i++) {
				Vector3 corner = center + new Vector3((i & 1) == 0 ? -half.x : half.x, (i & 2) == 0 ? -half.y : half.y, (i & 4) == 0 ? -half.z : half.z);
				b.Encapsulate(pos + rot * Vector3.Scale(scale, corner));
			}
			return b;
		}
	}

	public class BoxCollider : Collider {
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		// Slab test in the box's own space; the ray parameter is the same there as in the world.
		internal override bool Intersect(Ray ray, out float distance) {
			distance = 0f;
			Vector3 scale = transform.lossyScale;
			if (scale.x == 0f || scale.y == 0f || scale.z == 0f) return false;
			Vector3 inv = new Vector3(1f / scale.x, 1f / scale.y, 1f / scale.z);
			Quaternion toLocal = Quaternion.Inverse(transform.rotation);
			Vector3 o = Vector3.Scale(inv, toLocal * (ray.origin - transform.position)) - center;
			Vector3 d = Vector3.Scale(inv, toLocal * ray.direction);
			float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
			int axis = -1;
			for (int i = 0; i < 3; i++) {
				float e = Math.Abs(size[i]) * 0.5f;
				if (d[i] == 0f) {
					if (o[i] < -e || o[i] > e) return false;
					continue;
				}
				float t1 = (-e - o[i]) / d[i], t2 = (e - o[i]) / d[i];
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
				if (t1 > tMin) { tMin = t1; axis = i; }
				if (t2 < tMax) tMax = t2;
			}
			if (axis < 0 || tMin < 0f || tMin > tMax) return false;
			distance = tMin;
			return true;
		}
	}

	public static class Physics {
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) {
			hitInfo = default(RaycastHit);
			bool found = false;
			foreach (RaycastHit hit in RaycastAll(ray, maxDistance, layerMask))
				if (!found || hit.distance < hitInfo.distance) { hitInfo = hit; found = true; }
			return found;
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) {
			return RaycastAll(new Ray(origin, direction), maxDistance, layerMask);
		}

		// Every collider the ray crosses within maxDistance, in scene order (Unity does not sort them either).
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) {
			List<RaycastHit> hits = new List<RaycastHit>();
			if (ray.direction == Vector3.zero) return hits.ToArray();
			foreach (Collider c in Object.FindObjectsOfType<Collider>()) {
				float distance;
				if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				if (!c.Intersect(ray, out distance) || distance > maxDistance) continue;
				hits.Add(new RaycastHit { m_Collider = c, m_Distance = distance, m_Point = ray.GetPoint(distance) });
			}
			return hits.ToArray();
		}
	}

	public class Collider2D : Behaviour {
		public Vector2 offset = Vector2.zero;

		public virtual bool OverlapPoint(Vector2 point) { return false; }
	}

	public class CircleCollider2D : Collider2D {
		public float radius = 0.5f;

		float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); } }
		Vector3 WorldCenter { get { return transform.position + transform.rotation * Vector3.Scale(transform.lossyScale, offset); } }

		public override bool OverlapPoint(Vector2 point) { return (point - (Vector2)WorldCenter).magnitude <= WorldRadius; }
	}

	public class Rigidbody2D : Component {
	}

	public static class Physics2D {
		public const int DefaultRaycastLayers = Physics.DefaultRaycastLayers;

		// The first enabled 2D collider of the active scene objects that holds the point, or null.
		public static Collider2D OverlapPoint(Vector2 point, int layerMask = DefaultRaycastLayers, float minDepth = Mathf.NegativeInfinity, float maxDepth = Mathf.Infinity) {
			foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>()) {
				if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				float z = c.transform.position.z;
				if (z < minDepth || z > maxDepth) continue;
				if (c.OverlapPoint(point)) return c;
			}
			return null;
		}
	}
}
