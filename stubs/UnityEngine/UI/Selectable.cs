// Stand-in for Unity's UI (UnityEngine.UI): Selectable, Button and SpriteState. Nothing is drawn: they hold
// what is set on them.
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
	public class Selectable : UIBehaviour {
		public bool interactable { get; set; } = true;
		public SpriteState spriteState { get; set; }
		public Image image { get; set; }
	}

	public class Button : Selectable {
	}

	public struct SpriteState {
		public Sprite highlightedSprite { get; set; }
		public Sprite pressedSprite { get; set; }
		public Sprite disabledSprite { get; set; }
	}
}
