// Stand-in for the Unity engine: Transform (position, rotation and scale along a real parent chain) and RectTransform.
using System.Collections.Generic;

namespace UnityEngine {
	public class Transform : Component {
		internal Vector3 localPos;
		internal Quaternion localRot = Quaternion.identity;
		internal Vector3 localScl = Vector3.one;
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();

		internal Transform() { }

		#region Position, rotation, scale
		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
		public Vector3 localScale { get { return localScl; } set { localScl = value; } }

		public Vector3 position {
			get { return parentT == null ? localPos : parentT.TransformPoint(localPos); }
			set { localPos = parentT == null ? value : parentT.InverseTransformPoint(value); }
		}

		public Quaternion rotation {
			get { return parentT == null ? localRot : parentT.rotation * localRot; }
			set { localRot = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}

		public Vector3 lossyScale { get { return parentT == null ? localScl : Vector3.Scale(parentT.lossyScale, localScl); } }

		public Vector3 right { get { return rotation * Vector3.right; } set { rotation = Quaternion.FromToRotation(Vector3.right, value); } }

		public Vector3 TransformPoint(Vector3 point) {
			Vector3 p = localRot * Vector3.Scale(localScl, point) + localPos;
			return parentT == null ? p : parentT.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 point) {
			Vector3 p = (parentT == null ? point : parentT.InverseTransformPoint(point)) - localPos;
			p = Quaternion.Inverse(localRot) * p;
			return new Vector3(Divide(p.x, localScl.x), Divide(p.y, localScl.y), Divide(p.z, localScl.z));
		}

		static float Divide(float a, float b) { return b == 0f ? 0f : a / b; }

		public void Translate(Vector3 translation, Space relativeTo) {
			position += relativeTo == Space.World ? translation : rotation * translation;
		}

		public void Rotate(Vector3 eulers) { Rotate(eulers, Space.Self); }
		public void Rotate(Vector3 eulers, Space relativeTo) {
			Quaternion q = Quaternion.Euler(eulers);
			if (relativeTo == Space.Self) localRot = localRot * q;
			else rotation = q * rotation;
		}

		public void Rotate(Vector3 axis, float angle) { Rotate(axis, angle, Space.Self); }
		public void Rotate(Vector3 axis, float angle, Space relativeTo) {
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			if (relativeTo == Space.Self) localRot = localRot * q;
			else rotation = q * rotation;
		}
		#endregion

		#region Hierarchy
		public Transform parent { get { return parentT; } set { SetParent(value, true); } }

		public Transform root { get { Transform t = this; while (t.parentT != null) t = t.parentT; return t; } }

		public int childCount { get { return children.Count; } }
		/// <summary>
		/// An index out of range throws the list's ArgumentOutOfRangeException in this stub,
		/// whereas Unity throws a UnityException saying the child is out of bounds.
		/// </summary>
		public Transform GetChild(int index) { return children[index]; }

		public void SetParent(Transform newParent) { SetParent(newParent, true); }

		public void SetParent(Transform newParent, bool worldPositionStays) {
			if ((object)newParent == parentT) return;
			for (Transform t = newParent; t != null; t = t.parentT)
				if (t == this) { Debug.LogError("SetParent: a transform can't be parented under itself or its children"); return; }
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			bool wasLive = go.IsLive;
			if (parentT != null) parentT.children.Remove(this);
			parentT = newParent;
			if (newParent != null) newParent.children.Add(this);
			if (worldPositionStays) {
				position = pos;
				rotation = rot;
				Vector3 p = newParent == null ? Vector3.one : newParent.lossyScale;
				localScl = new Vector3(Divide(scale.x, p.x), Divide(scale.y, p.y), Divide(scale.z, p.z));
			}
			if (go.IsLive != wasLive) EngineLoop.SetLive(go, !wasLive);
		}

		// Finds a child by name, or a descendant by a path of names separated by '/'.
		public Transform Find(string name) {
			Transform current = this;
			foreach (string part in name.Split('/')) {
				Transform next = null;
				foreach (Transform child in current.children) if (child.name == part) { next = child; break; }
				if (next == null) return null;
				current = next;
			}
			return current;
		}
		#endregion
	}

	public sealed class RectTransform : Transform {
		/// <summary>
		/// The size is only stored in this stub, while in Unity setting sizeDelta also changes the
		/// rect of the RectTransform.
		/// </summary>
		public Vector2 sizeDelta { get; set; }

		internal RectTransform() { }
	}
}
