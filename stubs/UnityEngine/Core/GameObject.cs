// Stand-in for the Unity engine: GameObject, a named and tagged node of the scene tree that holds components.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfValue = true;
		// Set on the root of a tree that stands for a prefab asset: outside the scene.
		internal bool isPrefabAsset;
		// Set by DontDestroyOnLoad on a root: a single scene load keeps it.
		internal bool keptOnLoad;
		Transform transformValue;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, typeof(Transform)) { }
		internal GameObject(string name, Type transformType) {
			this.name = name;
			transformValue = (Transform)Activator.CreateInstance(transformType, true);
			transformValue.go = this;
			components.Add(transformValue);
			EngineLoop.gameObjects.Add(this);
		}

		public Transform transform { get { return transformValue; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any int is kept as the layer in this stub, unlike Unity, which accepts only layers 0 to
		/// 31 and logs an error for any other value.
		/// </summary>
		public int layer { get; set; }
		/// <summary>
		/// Any string is accepted as a tag in this stub, unlike Unity, which throws when the tag is
		/// not defined in the project's tag list.
		/// </summary>
		public string tag { get; set; } = "Untagged";

		#region Active state
		public bool activeSelf { get { return activeSelfValue; } internal set { activeSelfValue = value; } }
		public bool activeInHierarchy { get { return IsLive; } }

		// Active in the scene: this and every parent active, and the root not a prefab asset.
		internal bool IsLive {
			get {
				if (destroyed || !activeSelfValue) return false;
				Transform p = transformValue.parentT;
				return p == null ? !isPrefabAsset : p.go.IsLive;
			}
		}

		// Active along the parent chain, prefab assets included (what the component searches see).
		internal bool ActiveInTree {
			get { Transform p = transformValue.parentT; return activeSelfValue && (p == null || p.go.ActiveInTree); }
		}

		public void SetActive(bool value) {
			if (activeSelfValue == value) return;
			bool wasLive = IsLive;
			activeSelfValue = value;
			if (IsLive != wasLive) EngineLoop.SetLive(this, !wasLive);
		}
		#endregion

		#region Components
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type componentType) {
			if (typeof(Transform).IsAssignableFrom(componentType)) {
				if (componentType == typeof(RectTransform) && !(transformValue is RectTransform)) ReplaceTransform();
				return transformValue;
			}
			// Only the first type named by each RequireComponent attribute is added here, whereas
			// Unity adds every type the attribute names.
			foreach (RequireComponent required in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (required.m_Type0 != null && GetComponent(required.m_Type0) == null) AddComponent(required.m_Type0);
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.go = this;
			components.Add(c);
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null && IsLive) EngineLoop.Wake(b);
			return c;
		}

		void ReplaceTransform() {
			Transform old = transformValue;
			RectTransform t = new RectTransform();
			t.go = this;
			t.localPos = old.localPos; t.localRot = old.localRot; t.localScl = old.localScl;
			t.parentT = old.parentT;
			if (t.parentT != null) t.parentT.children[t.parentT.children.IndexOf(old)] = t;
			t.children.AddRange(old.children);
			foreach (Transform child in t.children) child.parentT = t;
			components[components.IndexOf(old)] = t;
			transformValue = t;
			old.destroyed = true;
		}

		public Component GetComponent(Type type) {
			foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() {
			foreach (Component c in components) if (c is T) return (T)(object)c;
			return default(T);
		}

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) {
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) {
			// The object itself is always searched, whatever its active state; includeInactive is for its children.
			List<T> found = new List<T>();
			Collect(this, includeInactive, found);
			return found.ToArray();
		}

		static void Collect<T>(GameObject go, bool includeInactive, List<T> found) {
			foreach (Component c in go.components) if (c is T) found.Add((T)(object)c);
			foreach (Transform child in go.transformValue.children)
				if (includeInactive || child.go.activeSelfValue) Collect(child.go, includeInactive, found);
		}

		public T GetComponentInParent<T>() {
			for (Transform t = transformValue; t != null; t = t.parentT) {
				if (!t.go.ActiveInTree) continue;
				T c = t.go.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}
		#endregion

		#region Messages

		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			int receivers = Broadcast(this, methodName, parameter);
			if (receivers == 0 && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}

		static int Broadcast(GameObject go, string methodName, object parameter) {
			if (!go.IsLive) return 0;
			int receivers = 0;
			foreach (Component c in go.components.ToArray()) {
				MonoBehaviour b = c as MonoBehaviour;
				if (b == null || b.destroyed) continue;
				MethodInfo m = EngineLoop.FindMessage(b.GetType(), methodName, -1);
				if (m == null) continue;
				receivers++;
				EngineLoop.Call(b, m, m.GetParameters().Length == 0 ? null : new object[] { parameter });
			}
			foreach (Transform child in go.transformValue.children.ToArray()) receivers += Broadcast(child.go, methodName, parameter);
			return receivers;
		}
		#endregion
	}
}
