// Stand-in for the Unity engine: renderers. Nothing is drawn; each renderer holds its materials (a sprite
// renderer starts with the default sprite material), sorting and drawing settings, and reports its world
// bounds from its transform.
using System;

namespace UnityEngine {
	public class Renderer : Component {
		public bool enabled = true;
		public int sortingLayerID;
		Material[] m_Materials = new Material[1];
		bool m_Instanced;

		public string sortingLayerName {
			get { return SortingLayer.IDToName(sortingLayerID); }
			set { sortingLayerID = SortingLayer.NameToID(value); }
		}

		public Material sharedMaterial {
			get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
			set { m_Materials = new Material[] { value }; m_Instanced = false; }
		}

		// As in Unity, the first use gives this renderer its own copies of its shared materials.
		public Material material {
			get { Instance(); return sharedMaterial; }
			set { m_Materials = new Material[] { value }; m_Instanced = true; }
		}

		public Material[] materials {
			get { Instance(); return (Material[])m_Materials.Clone(); }
			set { m_Materials = (Material[])value.Clone(); m_Instanced = true; }
		}

		void Instance() {
			if (m_Instanced) return;
			for (int i = 0; i < m_Materials.Length; i++)
				if (m_Materials[i] != null) m_Materials[i] = new Material(m_Materials[i]) { name = m_Materials[i].name + " (Instance)" };
			m_Instanced = true;
		}

		// An empty box at the object's position, unless the renderer knows its shape.
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class MeshRenderer : Renderer {
	}

	public class SpriteRenderer : Renderer {
		// The engine's default sprite material, shared by every sprite renderer until another is set.
		static readonly Material defaultMaterial = new Material((Shader)null) { name = "Sprites-Default" };

		public Sprite sprite;
		public Color color = Color.white;

		public SpriteRenderer() { sharedMaterial = defaultMaterial; }

		public override Bounds bounds {
			get {
				if (sprite == null) return base.bounds;
				Bounds local = sprite.bounds;
				return Collider.BoxBounds(this, local.center, local.size);
			}
		}
	}

	public class LineRenderer : Renderer {
		Vector3[] positions = new Vector3[0];
		public float startWidth = 1f;
		public float endWidth = 1f;
		public Color startColor = Color.white;
		public Color endColor = Color.white;

		public int positionCount {
			get { return positions.Length; }
			set { Array.Resize(ref positions, Math.Max(0, value)); }
		}

		public void SetVertexCount(int count) { positionCount = count; }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }

		public void SetPosition(int index, Vector3 position) {
			if (index < 0 || index >= positions.Length) { Debug.LogError("LineRenderer.SetPosition index out of bounds!"); return; }
			positions[index] = position;
		}
	}

	[RequireComponent(typeof(MeshRenderer))]
	public class TextMesh : Component {
		public string text = "";
		public Font font;
		public int fontSize;
		public TextAnchor anchor = TextAnchor.UpperLeft;
		public Color color = Color.white;
	}

	public class Font : Object {
		public Material material;

		public Font() { }
	}
}
