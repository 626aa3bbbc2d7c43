/*
 * Scrolls the UV offset of one texture on one of the renderer's materials at uvAnimationRate per
 * second.
 */
using UnityEngine;

public class ScrollUV : MonoBehaviour
{
	public int materialIndex = 0;
	public Vector2 uvAnimationRate = new Vector2( 1.0f, 0.0f );
	public string textureName = "_MainTex";
	
	void LateUpdate()
	{
		Vector2 uvOffset = GetComponent<Renderer>().materials[ materialIndex ].GetTextureOffset (textureName);
		uvOffset += ( uvAnimationRate * Time.deltaTime );
		
		// The offset is written back only while the renderer is enabled, so scrolling pauses while
		// it is disabled.
		if ( GetComponent<Renderer>().enabled )
		{
			GetComponent<Renderer>().materials[ materialIndex ].SetTextureOffset( textureName, uvOffset );
		}
	}
}
