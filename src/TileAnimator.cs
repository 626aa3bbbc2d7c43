/*
 * Scrolls _MainTex on the mesh's shared material, so every renderer that uses that material
 * scrolls with it.
 */
using UnityEngine;

public class TileAnimator : MonoBehaviour
{
	public float speedx = 0.5f; 
	public float speedy = 0.5f; 
	private float offsetx = 0f;
	private float offsety = 0f;

	private Material tiledMaterial;

	void Awake()
	{
		tiledMaterial = GetComponent<MeshRenderer>().sharedMaterial;
	}

	void Update()
	{
		offsetx += Time.deltaTime*speedx;
		offsety += Time.deltaTime*speedy;
		
		// Subtracting 1 past the edge keeps the offset small. For example, 1.02 becomes 0.02,
		// which tiles the same way.
		if(offsetx>1f)
		{
			offsetx -= 1f;
		}
		
		if(offsety>1f)
		{
			offsety -= 1f;
		}

		tiledMaterial.SetTextureOffset("_MainTex", new Vector2(offsetx,offsety));
	}
}
