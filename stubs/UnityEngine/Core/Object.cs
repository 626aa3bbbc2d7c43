// Stand-in for the Unity engine: Object, the base of every engine object (names, Instantiate, Destroy, Find, Unity's null).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;

namespace UnityEngine {
	public class Object {
		static int lastId;
		internal int id = ++lastId;
		internal bool destroyed;
		string objectName = "";

		public string name {
			get { Component c = this as Component; return c != null && c.go != null ? c.go.name : objectName; }
			set { Component c = this as Component; if (c != null && c.go != null) c.go.name = value; else objectName = value; }
		}

		static bool Alive(Object o) { return (object)o != null && !o.destroyed; }

		public static implicit operator bool(Object o) { return Alive(o); }
		public static bool operator ==(Object x, Object y) {
			if (!Alive(x) || !Alive(y)) return !Alive(x) && !Alive(y);
			return ReferenceEquals(x, y);
		}
		public static bool operator !=(Object x, Object y) { return !(x == y); }
		public override bool Equals(object other) {
			if (other != null && !(other is Object)) return false;
			return this == (Object)other;
		}
		public override int GetHashCode() { return id; }
		public override string ToString() { return destroyed ? "null" : name + " (" + GetType().FullName + ")"; }

		#region Destroy and Find
		public static void Destroy(Object obj) { if (Alive(obj)) EngineLoop.pendingDestroy.Add(obj); }
		public static void DontDestroyOnLoad(Object target) {
			GameObject go = target as GameObject ?? (target is Component ? ((Component)target).go : null);
			if (go == null) return;
			if (go.transform.parentT != null) { Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects."); return; }
			go.keptOnLoad = true;
		}

		public static Object FindObjectOfType(Type type) {
			foreach (Object o in FindAll(type)) return o;
			return null;
		}
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static T[] FindObjectsOfType<T>() where T : Object {
			List<T> found = new List<T>();
			foreach (Object o in FindAll(typeof(T))) found.Add((T)o);
			return found.ToArray();
		}
		/// <summary>
		/// Only scene game objects and their components are searched, so a ScriptableObject type is
		/// never found here, unlike Unity, which also returns loaded ScriptableObject instances.
		/// </summary>
		static IEnumerable<Object> FindAll(Type type) {
			foreach (GameObject go in EngineLoop.gameObjects.ToArray()) {
				if (!go.IsLive) continue;
				if (type.IsInstanceOfType(go)) yield return go;
				foreach (Component c in go.components.ToArray())
					if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
			}
		}
		#endregion

		#region Instantiate
		public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, false, default(Vector3), default(Quaternion)); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Clone(original, true, position, rotation); }

		static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation) {
			if (!Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject source = original as GameObject;
			if (source == null && original is Component) source = ((Component)original).go;
			if (source == null) {
				Object copy = NewInstance(original.GetType());
				map[original] = copy;
				CopyFields(original, copy, map);
				copy.objectName = original.objectName + "(Clone)";
				return copy;
			}
			GameObject root = CloneTree(source, null, map);
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
			root.name = source.name + "(Clone)";
			if (place) { root.transform.position = position; root.transform.rotation = rotation; }
			if (root.IsLive) EngineLoop.SetLive(root, true);
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map) {
			GameObject go = new GameObject(src.name, src.transform.GetType());
			map[src] = go;
			go.activeSelf = src.activeSelf;
			go.layer = src.layer;
			go.tag = src.tag;
			Transform st = src.transform, t = go.transform;
			map[st] = t;
			t.localPos = st.localPos; t.localRot = st.localRot; t.localScl = st.localScl;
			if (parent != null) { t.parentT = parent; parent.children.Add(t); }
			foreach (Component c in src.components) {
				if (c is Transform || c.destroyed) continue;
				Component copy = (Component)NewInstance(c.GetType());
				copy.go = go;
				go.components.Add(copy);
				map[c] = copy;
				Behaviour b = c as Behaviour;
				if (b != null) ((Behaviour)copy).disabled = b.disabled;
			}
			foreach (Transform child in st.children) CloneTree(child.go, t, map);
			return go;
		}

		static Object NewInstance(Type type) {
			Object o;
			if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
				o = (Object)Activator.CreateInstance(type, true);
			else o = (Object)FormatterServices.GetUninitializedObject(type);
			o.id = ++lastId;
			return o;
		}

		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		// Fields that Unity would serialize: public or [SerializeField] ones of the game's classes, and the
		// state of the stand-in's own classes; the engine's base classes keep their own bookkeeping.
		static FieldInfo[] CopiedFields(Type type) {
			FieldInfo[] fields;
			if (fieldCache.TryGetValue(type, out fields)) return fields;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(object) && !IsEngineBase(t); t = t.BaseType) {
				if (t.Assembly == typeof(object).Assembly) break;
				bool standIn = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsInitOnly || f.IsNotSerialized || !Serializable(f.FieldType)) continue;
					if (standIn || f.IsPublic || f.IsDefined(typeof(SerializeField), true)) list.Add(f);
				}
			}
			fields = list.ToArray();
			fieldCache[type] = fields;
			return fields;
		}

		static bool IsEngineBase(Type t) {
			return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
				|| t == typeof(Transform) || t == typeof(GameObject) || t == typeof(ScriptableObject);
		}

		static bool Serializable(Type t) {
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && !IsList(t.GetElementType()) && Serializable(t.GetElementType());
			if (IsList(t)) { Type e = t.GetGenericArguments()[0]; return !e.IsArray && !IsList(e) && Serializable(e); }
			if (t.IsGenericType || t.IsAbstract || t.IsInterface || typeof(Delegate).IsAssignableFrom(t) || IsSystem(t)) return false;
			if (typeof(YieldInstruction).IsAssignableFrom(t) || typeof(IEnumerator).IsAssignableFrom(t)) return false;
			if (!t.IsValueType)
				for (Type b = t.BaseType; b != null && b != typeof(object); b = b.BaseType)
					if (IsSystem(b)) return false;
			return t.Assembly == typeof(Object).Assembly || t.IsDefined(typeof(SerializableAttribute), false);
		}

		static bool IsSystem(Type t) { return t.Assembly == typeof(object).Assembly || t.Assembly.GetName().Name.StartsWith("System"); }

		static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

		static void CopyFields(object src, object dst, Dictionary<Object, Object> map) {
			foreach (FieldInfo f in CopiedFields(src.GetType())) f.SetValue(dst, CopyValue(f.GetValue(src), map, 0) ?? Deserialized(f.FieldType, 0));
		}

		// What Unity's deserializer leaves in a serialized field that held nothing: an empty array or list,
		// and a new instance of a plain serializable class; references to engine objects stay null.
		static object Deserialized(Type t, int depth) {
			if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
			if (IsList(t)) return Activator.CreateInstance(t);
			if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || depth > 5) return null;
			object result = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true) : FormatterServices.GetUninitializedObject(t);
			foreach (FieldInfo f in CopiedFields(t)) if (f.GetValue(result) == null) f.SetValue(result, Deserialized(f.FieldType, depth + 1));
			return result;
		}

		// References into the cloned tree point at the clones; plain serializable values are copied deeply.
		static object CopyValue(object value, Dictionary<Object, Object> map, int depth) {
			if (value == null) return null;
			Object o = value as Object;
			if ((object)o != null) { Object mapped; return map.TryGetValue(o, out mapped) ? mapped : o; }
			Type t = value.GetType();
			if (t.IsPrimitive || t.IsEnum || value is string) return value;
			if (depth > 10) return null;
			Array array = value as Array;
			if (array != null) {
				Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
				return copy;
			}
			if (IsList(t)) {
				IList list = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)value) list.Add(CopyValue(item, map, depth + 1));
				return list;
			}
			object result = t.IsValueType ? value : (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true) : FormatterServices.GetUninitializedObject(t));
			foreach (FieldInfo f in CopiedFields(t)) f.SetValue(result, CopyValue(f.GetValue(value), map, depth + 1) ?? Deserialized(f.FieldType, depth + 1));
			return result;
		}
		#endregion
	}
}
