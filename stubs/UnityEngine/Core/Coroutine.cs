// Stand-in for the Unity engine: Coroutine and the yield instructions that EngineLoop waits on.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction {
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		// The running routine and the nested IEnumerators it yielded, innermost last.
		internal readonly List<IEnumerator> stack = new List<IEnumerator>();
		internal bool done;
		internal object wait;
		internal int waitFrame;
		internal float waitUntil;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) {
			this.owner = owner;
			this.routine = routine;
			stack.Add(routine);
		}
	}

	public sealed class WaitForSeconds : YieldInstruction {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public class AsyncOperation : YieldInstruction {
		internal bool done;
		public bool isDone { get { return done; } }
		/// <summary>
		/// Only 0 or 1 in this stub, unlike Unity, which reports intermediate progress while the
		/// operation runs.
		/// </summary>
		public float progress { get { return done ? 1f : 0f; } }
	}

	public abstract class CustomYieldInstruction : IEnumerator {
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}
}
