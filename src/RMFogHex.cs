/*
 * Init sets the fog sprite's color alpha to fogPower through the SetAlpha extension.
 */
using UnityEngine;

public class RMFogHex : MonoBehaviour
{
   public SpriteRenderer     fogHex;
   
   // PUBLIC METHODS -------------------------------------------------
	
	public void Init ( float fogPower )
	{
		fogHex.color  = fogHex.color.SetAlpha( fogPower );
	}
}
