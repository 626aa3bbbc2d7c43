/*
 * Sets the darkness sprite's color alpha to darknessPower through SetAlpha.
 */
using UnityEngine;

public class RMDarknessHex : MonoBehaviour
{
	public SpriteRenderer   darknessHex;
	
	public void Init( float darknessPower ) {
		darknessHex.color  = darknessHex.color.SetAlpha( darknessPower );
	}
}
