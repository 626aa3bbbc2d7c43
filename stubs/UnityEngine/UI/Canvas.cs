// Stand-in for Unity's UI (namespace UnityEngine, as in Unity): Canvas, CanvasGroup and ICanvasRaycastFilter.
// Nothing is drawn: they hold what is set on them.
namespace UnityEngine {
	public sealed class Canvas : Behaviour {
		public Camera worldCamera { get; set; }
	}

	public sealed class CanvasGroup : Behaviour {
		public float alpha { get; set; } = 1f;
	}

	public interface ICanvasRaycastFilter {
		bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
	}
}
