// Stand-in for the Unity engine: EngineLoop is the stand-in's own class (not a Unity name). It runs the frames
// of the player loop and the MonoBehaviour life cycle; the host and the tests call it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public static class EngineLoop {
		internal static readonly List<GameObject> gameObjects = new List<GameObject>();
		// Behaviours whose Awake has run, in that order.
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		internal static bool quitRequested;
		const float fixedStep = 0.02f;
		static float fixedTimeLeft;

		public static bool hasQuit { get; private set; }

		#region Host API
		// One frame: Time, Starts, FixedUpdates, Updates, coroutines, LateUpdates, OnGUI, end-of-frame
		// coroutines, then the deferred destroys. False once Application.Quit was called.
		public static bool Step() {
			if (hasQuit) return false;
			Time.Advance();
			RunSceneLoads();
			RunStarts();
			float deltaTime = Time.deltaTime;
			fixedTimeLeft += deltaTime;
			for (; fixedTimeLeft >= fixedStep; fixedTimeLeft -= fixedStep) {
				Time.deltaTime = fixedStep;
				CallAll("FixedUpdate");
			}
			Time.deltaTime = deltaTime;
			CallAll("Update");
			RunCoroutines(false);
			CallAll("LateUpdate");
			CallAll("OnGUI");
			RunCoroutines(true);
			FlushDestroys();
			if (!quitRequested) return true;
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (!b.destroyed && b.go.IsLive) CallMessage(b, "OnApplicationQuit");
			hasQuit = true;
			return false;
		}

		public static int RunUntilQuit(int maxFrames) {
			int frames = 0;
			for (; frames < maxFrames && !hasQuit; frames++) Step();
			return frames;
		}

		// A GameObject that stands for a prefab asset: outside the scene, with everything later put under it.
		public static GameObject CreatePrefab(string name) {
			GameObject go = new GameObject(name);
			go.isPrefabAsset = true;
			gameObjects.Remove(go);
			return go;
		}

		// A scene of the build, as a built player holds it: loading it by name runs the builder, which makes its objects.
		public static void RegisterScene(string name, Action builder) { sceneBuilders[name] = builder; }

		// An asset under a Resources folder: Resources.Load and LoadAll answer it under its path.
		public static void RegisterResource(string path, Object asset) { resources.Add(new KeyValuePair<string, Object>(path, asset)); }

		public static void SetDataPaths(string persistentDataPath, string streamingAssetsPath) {
			Application.persistentPath = persistentDataPath;
			Application.streamingPath = streamingAssetsPath;
		}

		// For tests: destroys every scene object (DontDestroyOnLoad ones too), forgets the registered scenes and
		// resources, and resets Time and the quit flag.
		public static void Reset() {
			for (int round = 0; round < 10; round++) {
				GameObject[] roots = gameObjects.FindAll(g => !g.destroyed && g.transform.parentT == null && !g.isPrefabAsset).ToArray();
				if (roots.Length == 0) break;
				foreach (GameObject g in roots) DestroyNow(g);
			}
			foreach (GameObject g in gameObjects) if (!g.transform.root.go.isPrefabAsset) g.destroyed = true;
			gameObjects.Clear();
			behaviours.Clear();
			pendingStart.Clear();
			coroutines.Clear();
			pendingDestroy.Clear();
			sceneBuilders.Clear();
			resources.Clear();
			pendingLoads.Clear();
			loadedSceneName = "";
			quitRequested = false;
			hasQuit = false;
			fixedTimeLeft = 0f;
			Time.Reset();
		}
		#endregion

		#region Life cycle
		// Awake (once) and OnEnable for a behaviour on a GameObject that is active in the scene.
		internal static void Wake(MonoBehaviour b) {
			if (!b.awoken) {
				b.awoken = true;
				behaviours.Add(b);
				CallMessage(b, "Awake");
			}
			if (!b.destroyed && !b.disabled && !b.enableCalled && b.go.IsLive) {
				b.enableCalled = true;
				CallMessage(b, "OnEnable");
				if (!b.started && !b.startQueued) { b.startQueued = true; pendingStart.Add(b); }
			}
		}

		static void Sleep(MonoBehaviour b) {
			StopCoroutines(b);
			if (b.enableCalled) { b.enableCalled = false; CallMessage(b, "OnDisable"); }
		}

		// Called when a GameObject became active or inactive in the scene: the same goes for its active children.
		internal static void SetLive(GameObject go, bool live) {
			foreach (Component c in go.components.ToArray()) {
				MonoBehaviour b = c as MonoBehaviour;
				if (b == null || b.destroyed) continue;
				if (!live) Sleep(b);
				else if (go.IsLive) Wake(b);
			}
			foreach (Transform child in go.transform.children.ToArray())
				if (child.go.activeSelfValue && !child.go.destroyed) SetLive(child.go, live);
		}

		internal static void EnabledChanged(MonoBehaviour b) {
			if (!b.awoken || b.destroyed || !b.go.IsLive) return;
			if (!b.disabled) Wake(b);
			else if (b.enableCalled) { b.enableCalled = false; CallMessage(b, "OnDisable"); }
		}

		static void RunStarts() {
			for (int i = 0; i < pendingStart.Count; i++) {
				MonoBehaviour b = pendingStart[i];
				if (!b.destroyed && (b.disabled || !b.go.IsLive)) continue;
				pendingStart.RemoveAt(i--);
				b.startQueued = false;
				if (b.destroyed) continue;
				b.started = true;
				MethodInfo m = FindMessage(b.GetType(), "Start", 0);
				IEnumerator routine = m == null ? null : Call(b, m, null) as IEnumerator;
				if (routine != null) b.StartCoroutine(routine);
			}
		}

		static void CallAll(string message) {
			foreach (MonoBehaviour b in behaviours.ToArray()) {
				if (b.destroyed || !b.started || b.disabled || !b.go.IsLive) continue;
				MethodInfo m = FindMessage(b.GetType(), message, 0);
				if (m != null) Call(b, m, null);
			}
		}
		#endregion

		#region Messages
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> messages = new Dictionary<Type, Dictionary<string, MethodInfo>>();

		// A method of the script found by name as Unity does, private ones and those of base classes included.
		// parameterCount -1 takes a method with no parameter or one.
		internal static MethodInfo FindMessage(Type type, string name, int parameterCount) {
			Dictionary<string, MethodInfo> byName;
			if (!messages.TryGetValue(type, out byName)) messages[type] = byName = new Dictionary<string, MethodInfo>();
			string key = parameterCount == 0 ? name : name + "/" + parameterCount;
			MethodInfo found;
			if (byName.TryGetValue(key, out found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					int count = m.GetParameters().Length;
					if (m.Name == name && !m.IsGenericMethodDefinition && (parameterCount < 0 ? count <= 1 : count == parameterCount)) { found = m; break; }
				}
			byName[key] = found;
			return found;
		}

		// Exceptions thrown by scripts are logged and the frame goes on, as in Unity.
		internal static object Call(MonoBehaviour b, MethodInfo m, object[] args) {
			try { return m.Invoke(b, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			catch (ArgumentException e) { Debug.LogError(m.Name + ": " + e.Message); }
			return null;
		}

		static void CallMessage(MonoBehaviour b, string message) {
			MethodInfo m = FindMessage(b.GetType(), message, 0);
			if (m != null) Call(b, m, null);
		}
		#endregion

		#region Coroutines
		static void RunCoroutines(bool endOfFrame) {
			foreach (Coroutine co in coroutines.ToArray()) {
				if (co.done) continue;
				object wait = co.wait;
				bool ready;
				if (wait is WaitForEndOfFrame) ready = endOfFrame;
				else if (endOfFrame || co.waitFrame >= Time.frameCount) ready = false;
				else if (wait is WaitForSeconds) ready = Time.time >= co.waitUntil;
				else if (wait is Coroutine) ready = ((Coroutine)wait).done;
				else if (wait is AsyncOperation) ready = ((AsyncOperation)wait).isDone;
				else ready = true;
				if (ready) Advance(co);
			}
			coroutines.RemoveAll(c => c.done);
		}

		// Runs the coroutine up to its next yield; a yielded IEnumerator (also a CustomYieldInstruction) runs nested,
		// and its caller goes on when it ends. A yielded WWW is waited for: the caller goes on in a later frame.
		internal static void Advance(Coroutine co) {
			while (!co.done) {
				IEnumerator top = co.stack[co.stack.Count - 1];
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); co.done = true; return; }
				if (co.done) return;
				if (!more) {
					co.stack.RemoveAt(co.stack.Count - 1);
					if (co.stack.Count == 0) { co.done = true; ResumeWaiters(co); }
					continue;
				}
				object yielded = top.Current;
				IEnumerator nested = yielded as IEnumerator;
				if (nested != null && !(yielded is WWW)) { co.stack.Add(nested); continue; }
				co.wait = yielded;
				co.waitFrame = Time.frameCount;
				WaitForSeconds seconds = yielded as WaitForSeconds;
				if (seconds != null) co.waitUntil = Time.time + seconds.seconds;
				return;
			}
		}

		// A coroutine that yielded another goes on in the same frame as the other ends.
		static void ResumeWaiters(Coroutine ended) {
			foreach (Coroutine co in coroutines.ToArray()) if (!co.done && co.wait == ended) Advance(co);
		}

		static void StopCoroutines(MonoBehaviour b) {
			foreach (Coroutine co in coroutines) if ((object)co.owner == b) co.done = true;
		}
		#endregion

		#region Scenes and resources
		static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
		static readonly List<KeyValuePair<string, Object>> resources = new List<KeyValuePair<string, Object>>();
		// The scene's name, whether it is loaded additively, and the operation that reports it done.
		static readonly List<Tuple<string, bool, AsyncOperation>> pendingLoads = new List<Tuple<string, bool, AsyncOperation>>();
		internal static string loadedSceneName = "";

		internal static bool HasScene(string name) { return sceneBuilders.ContainsKey(name); }

		// The load completes at the start of a later frame.
		internal static AsyncOperation LoadScene(string name, bool additive) {
			AsyncOperation operation = new AsyncOperation();
			pendingLoads.Add(Tuple.Create(name, additive, operation));
			return operation;
		}

		// A single load first destroys the scene's objects, all but those kept by DontDestroyOnLoad.
		static void RunSceneLoads() {
			Tuple<string, bool, AsyncOperation>[] loads = pendingLoads.ToArray();
			pendingLoads.Clear();
			foreach (Tuple<string, bool, AsyncOperation> load in loads) {
				if (!load.Item2) {
					foreach (GameObject g in gameObjects.FindAll(g => !g.destroyed && g.transform.parentT == null && !g.isPrefabAsset && !g.keptOnLoad))
						DestroyNow(g);
					loadedSceneName = load.Item1;
				}
				sceneBuilders[load.Item1]();
				load.Item3.done = true;
			}
		}

		internal static IEnumerable<Object> FindResources(string path, bool inFolder) {
			foreach (KeyValuePair<string, Object> resource in resources)
				if (resource.Key == path || (inFolder && resource.Key.StartsWith(path + "/"))) yield return resource.Value;
		}
		#endregion

		#region Destroy
		static void FlushDestroys() {
			for (int round = 0; pendingDestroy.Count > 0 && round < 100; round++) {
				Object[] batch = pendingDestroy.ToArray();
				pendingDestroy.Clear();
				foreach (Object o in batch) DestroyNow(o);
			}
			gameObjects.RemoveAll(g => g.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
		}

		internal static void DestroyNow(Object o) {
			if ((object)o == null || o.destroyed) return;
			GameObject go = o as GameObject;
			if (go != null) {
				if (go.IsLive) SetLive(go, false);
				List<Object> doomed = new List<Object>();
				DestroyTree(go, doomed);
				foreach (Object d in doomed) d.destroyed = true;
				Transform parent = go.transform.parentT;
				if (parent != null) { parent.children.Remove(go.transform); go.transform.parentT = null; }
				return;
			}
			Component c = o as Component;
			if (c is Transform) { Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); return; }
			if (c != null) {
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null) {
					Sleep(b);
					if (b.awoken) CallMessage(b, "OnDestroy");
				}
				if (c.go != null) c.go.components.Remove(c);
			}
			o.destroyed = true;
		}

		static void DestroyTree(GameObject go, List<Object> doomed) {
			if (go.destroyed) return;
			foreach (Component c in go.components.ToArray()) {
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && !b.destroyed) {
					StopCoroutines(b);
					if (b.awoken) CallMessage(b, "OnDestroy");
				}
				doomed.Add(c);
			}
			doomed.Add(go);
			foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.go, doomed);
		}
		#endregion
	}
}
