// Stand-in for Unity's UI (UnityEngine.UI): Image and Text. Nothing is drawn: they hold what is set on them.
namespace UnityEngine.UI {
	public class Image : MaskableGraphic {
		static Texture2D whiteTexture;
		float fill = 1f;

		public Sprite sprite { get; set; }

		public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }

		// The sprite's texture; without a sprite, Unity's 4x4 white texture.
		public Texture mainTexture {
			get {
				if (sprite != null) return sprite.texture;
				if (whiteTexture == null) {
					whiteTexture = new Texture2D(4, 4);
					for (int i = 0; i < 16; i++) whiteTexture.SetPixel(i % 4, i / 4, Color.white);
				}
				return whiteTexture;
			}
		}
	}

	public class Text : MaskableGraphic {
		string value = "";

		public virtual string text { get { return value; } set { this.value = value ?? ""; } }
	}
}
