// Stand-in for the Unity engine: Component and Behaviour, the parts attached to a GameObject.
using System;

namespace UnityEngine {
	public class Component : Object {
		internal GameObject go;

		/// <summary>
		/// There is no destroyed check here, unlike Unity, which throws MissingReferenceException
		/// when the gameObject of a destroyed component is read.
		/// </summary>
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }

		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return go.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }

		public void BroadcastMessage(string methodName, SendMessageOptions options) { go.BroadcastMessage(methodName, null, options); }
	}

	public class Behaviour : Component {
		internal bool disabled;

		public bool enabled {
			get { return !disabled; }
			set {
				if (disabled == !value) return;
				disabled = !value;
				MonoBehaviour b = this as MonoBehaviour;
				if (b != null) EngineLoop.EnabledChanged(b);
			}
		}

		public bool isActiveAndEnabled { get { return !disabled && go != null && go.IsLive; } }
	}
}
