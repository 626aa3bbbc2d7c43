// Stand-in for the Unity engine: Gizmos and Graphics. Nothing is drawn; Gizmos keeps its colour and matrix.
namespace UnityEngine {
	public static class Gizmos {
		public static Color color = Color.white;
		public static Matrix4x4 matrix = Matrix4x4.identity;

		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}

	public static class Graphics {
		public static void Blit(Texture source, RenderTexture dest) { }
		public static void Blit(Texture source, RenderTexture dest, Material mat) { }
	}
}
