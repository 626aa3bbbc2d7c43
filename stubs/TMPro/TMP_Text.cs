// Stand-in for TextMesh Pro: TMP_Text, TextMeshPro, TextMeshProUGUI and their enums. Nothing is drawn or laid
// out: they hold what is set on them (no mesh, so the bounds stay empty).
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro {
	public abstract class TMP_Text : MaskableGraphic {
		string value = "";
		Material sharedMaterial;

		public virtual string text { get { return value; } set { this.value = value; } }

		public float alpha {
			get { return color.a; }
			set { Color c = color; c.a = value; color = c; }
		}

		public float fontSize { get; set; } = 36f;
		public FontStyles fontStyle { get; set; }
		public TextAlignmentOptions alignment { get; set; } = TextAlignmentOptions.TopLeft;
		public Color32 outlineColor { get; set; }

		// The material shared with other texts, and this text's own (one field here: nothing is instanced).
		public Material fontSharedMaterial { get { return sharedMaterial; } set { sharedMaterial = value; } }
		public Material fontMaterial { get { return sharedMaterial; } set { sharedMaterial = value; } }

		public Bounds bounds { get; private set; }

		public void ForceMeshUpdate() { }
	}

	public class TextMeshPro : TMP_Text {
		public int sortingLayerID { get; set; }
	}

	public class TextMeshProUGUI : TMP_Text {
	}

	[Flags]
	public enum FontStyles {
		Normal = 0x0,
		UpperCase = 0x10,
	}

	public enum TextAlignmentOptions {
		TopLeft = 0x101,
		Center = 0x202,
	}
}
