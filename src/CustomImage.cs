/*
 * UI Image subclass whose material hook returns the base Image result unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomImage : Image 
{
	public override Material GetModifiedMaterial(Material baseMaterial)
	{
		var modifiedMaterial = base.GetModifiedMaterial (baseMaterial);

		return modifiedMaterial;
	}
}
