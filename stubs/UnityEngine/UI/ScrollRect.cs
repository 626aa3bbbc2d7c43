// Stand-in for Unity's UI (UnityEngine.UI): ScrollRect and Mask. Nothing scrolls or clips: they hold what is
// set on them.
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
	public class ScrollRect : UIBehaviour {
		public RectTransform content { get; set; }
		public float scrollSensitivity { get; set; } = 1f;
		public float verticalNormalizedPosition { get; set; }
	}

	[RequireComponent(typeof(RectTransform))]
	public class Mask : UIBehaviour {
		public RectTransform rectTransform { get { return transform as RectTransform; } }
	}
}
