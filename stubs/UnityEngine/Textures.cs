// Stand-in for the Unity engine: textures, sprites, materials and shaders. Nothing is drawn: a Texture2D keeps
// its pixels (8 bits a channel, as Unity) and can write them as a PNG; the rest hold what is set on them.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine {
	public class Texture : Object {
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture {
		TextureFormat textureFormat;
		Color32[] pixels;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

		/// <summary>
		/// mipChain is ignored and only one level of pixels is kept, whereas Unity builds a mip
		/// chain when it is true.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipChain) {
			base.width = width;
			base.height = height;
			textureFormat = format;
			pixels = new Color32[width * height];
		}

		// Coordinates outside the texture are clamped to its edge.
		public Color GetPixel(int x, int y) {
			if (pixels.Length == 0) return Color.clear;
			// This stub clamps whatever the wrap mode, whereas Unity clamps or repeats by the
			// texture's wrapMode, so on a new texture (wrap mode Repeat) Unity would wrap x =
			// width to column 0 where this gives the last column.
			Color c = pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];
			if (textureFormat == TextureFormat.RGB24) c.a = 1f;
			return c;
		}

		public void SetPixel(int x, int y, Color color) {
			if (x < 0 || y < 0 || x >= width || y >= height) return;
			pixels[y * width + x] = color;
		}

		/// <summary>
		/// Empty here because SetPixel already writes the kept pixels; Unity's Apply uploads the
		/// changed pixels to the GPU.
		/// </summary>
		public void Apply() { }

		// Nothing is ever rendered, so the pixels read from the screen or the active RenderTexture are all zero.
		public void ReadPixels(Rect source, int destX, int destY) {
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++)
					SetPixel(destX + x, destY + y, new Color(0f, 0f, 0f, 0f));
		}

		// PNG of the pixels, top row first (Unity's row 0 is the bottom one); RGB for RGB24, RGBA otherwise.
		public byte[] EncodeToPNG() {
			bool alpha = textureFormat != TextureFormat.RGB24;
			int stride = width * (alpha ? 4 : 3) + 1;
			byte[] raw = new byte[stride * height];
			for (int row = 0; row < height; row++) {
				int o = row * stride + 1;
				for (int x = 0; x < width; x++) {
					Color32 c = pixels[(height - 1 - row) * width + x];
					raw[o++] = c.r; raw[o++] = c.g; raw[o++] = c.b;
					if (alpha) raw[o++] = c.a;
				}
			}
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] header = new byte[13];
			BigEndian(header, 0, (uint)width); BigEndian(header, 4, (uint)height);
			header[8] = 8; header[9] = (byte)(alpha ? 6 : 2);
			Chunk(png, "IHDR", header);
			MemoryStream z = new MemoryStream();
			z.WriteByte(0x78); z.WriteByte(0x9C);
			using (DeflateStream deflate = new DeflateStream(z, CompressionMode.Compress, true)) deflate.Write(raw, 0, raw.Length);
			uint a = 1, b = 0;
			foreach (byte v in raw) { a = (a + v) % 65521; b = (b + a) % 65521; }
			byte[] adler = new byte[4];
			BigEndian(adler, 0, (b << 16) | a);
			z.Write(adler, 0, 4);
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void BigEndian(byte[] buffer, int offset, uint value) {
			buffer[offset] = (byte)(value >> 24); buffer[offset + 1] = (byte)(value >> 16); buffer[offset + 2] = (byte)(value >> 8); buffer[offset + 3] = (byte)value;
		}

		static void Chunk(Stream s, string type, byte[] data) {
			byte[] buffer = new byte[data.Length + 12];
			BigEndian(buffer, 0, (uint)data.Length);
			for (int i = 0; i < 4; i++) buffer[4 + i] = (byte)type[i];
			Buffer.BlockCopy(data, 0, buffer, 8, data.Length);
			BigEndian(buffer, data.Length + 8, Animator.Crc32(buffer, 4, data.Length + 4));
			s.Write(buffer, 0, buffer.Length);
		}
	}

	public class RenderTexture : Texture {
		public static RenderTexture active;

		public int depth;

		public RenderTexture(int width, int height, int depth) {
			base.width = width;
			base.height = height;
			this.depth = depth;
		}
	}

	// A film holder: Play, Pause and Stop only change isPlaying.
	public class MovieTexture : Texture {
		internal float durationValue;

		public bool loop;
		public bool isPlaying { get; private set; }
		public float duration { get { return durationValue; } }

		public void Play() { isPlaying = true; }
		public void Pause() { isPlaying = false; }
		public void Stop() { isPlaying = false; }
	}

	public class Sprite : Object {
		Texture2D m_Texture;
		Rect m_Rect;
		Vector2 m_Pivot;
		float m_PixelsPerUnit = 100f;

		public Sprite() { }

		// pivot is given as a fraction of the rect (0.5, 0.5 is its centre).
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f) {
			Sprite s = new Sprite();
			s.m_Texture = texture;
			s.m_Rect = rect;
			s.m_Pivot = Vector2.Scale(pivot, rect.size);
			s.m_PixelsPerUnit = pixelsPerUnit;
			return s;
		}

		public Texture2D texture { get { return m_Texture; } }
		public float pixelsPerUnit { get { return m_PixelsPerUnit; } }

		// In the sprite's own units, around its pivot.
		public Bounds bounds {
			get {
				Vector2 size = m_Rect.size / m_PixelsPerUnit;
				Vector2 center = (m_Rect.size * 0.5f - m_Pivot) / m_PixelsPerUnit;
				return new Bounds(center, size);
			}
		}
	}

	public class Shader : Object {
		Shader() { }
	}

	public class Material : Object {
		readonly Dictionary<string, object> properties = new Dictionary<string, object>();

		public Shader shader;

		Material() { }

		public Material(Shader shader) { this.shader = shader; }

		public Material(Material source) {
			shader = source.shader;
			name = source.name;
			foreach (KeyValuePair<string, object> p in source.properties) properties[p.Key] = p.Value;
		}

		T Get<T>(string key, T fallback) { object v; return properties.TryGetValue(key, out v) ? (T)v : fallback; }

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

		public void SetColor(string name, Color value) { properties["color:" + name] = value; }
		public Color GetColor(string name) { return Get("color:" + name, Color.white); }
		public void SetFloat(string name, float value) { properties["float:" + name] = value; }
		public void SetTexture(string name, Texture value) { properties["texture:" + name] = value; }
		public Texture GetTexture(string name) { return Get<Texture>("texture:" + name, null); }
		public void SetTextureOffset(string name, Vector2 value) { properties["offset:" + name] = value; }
		public Vector2 GetTextureOffset(string name) { return Get("offset:" + name, Vector2.zero); }
	}
}
