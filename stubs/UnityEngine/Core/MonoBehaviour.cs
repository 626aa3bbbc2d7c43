// Stand-in for the Unity engine: MonoBehaviour, the base of the game's scripts (life cycle state and coroutines).
using System.Collections;

namespace UnityEngine {
	public class MonoBehaviour : Behaviour {
		// Life cycle state kept by EngineLoop: Awake called, OnEnable called (and no OnDisable since), Start queued, Start called.
		internal bool awoken, enableCalled, startQueued, started;

		public Coroutine StartCoroutine(IEnumerator routine) {
			if (routine == null) { Debug.LogError("StartCoroutine: routine is null"); return null; }
			if (go == null || !go.IsLive) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine(this, routine);
			EngineLoop.coroutines.Add(co);
			EngineLoop.Advance(co);
			return co;
		}

		public void StopCoroutine(Coroutine routine) {
			if (routine != null && (object)routine.owner == this) routine.done = true;
		}

		public void StopCoroutine(IEnumerator routine) {
			foreach (Coroutine co in EngineLoop.coroutines)
				if ((object)co.owner == this && co.routine == routine) co.done = true;
		}

		public void StopAllCoroutines() {
			foreach (Coroutine co in EngineLoop.coroutines)
				if ((object)co.owner == this) co.done = true;
		}
	}
}
