// Stand-in for Unity's UI (UnityEngine.UI): Graphic and MaskableGraphic, the drawn UI elements. Nothing is
// drawn: they hold what is set on them.
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : UIBehaviour {
		public virtual Color color { get; set; } = Color.white;

		public RectTransform rectTransform { get { return transform as RectTransform; } }
	}

	public abstract class MaskableGraphic : Graphic {
		// No mask draws here, so the material is left as it is.
		public virtual Material GetModifiedMaterial(Material baseMaterial) { return baseMaterial; }
	}
}
