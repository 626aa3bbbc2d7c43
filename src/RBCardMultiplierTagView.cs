/*
 * Shows an action card's multiplier value on a tag, and moves the tag's sprite and both text
 * labels onto one named sorting layer together so they draw in the same layer.
 */
using UnityEngine;
using TMPro;

public class RBCardMultiplierTagView : MonoBehaviour {
	public TextMeshPro opLabel;
	public TextMeshPro valueLabel;
	public SpriteRenderer spriteRenderer;

	public void UpdateData(RBActionCard card) {
		valueLabel.text = card.multiplierValue.ToString();
	}

	public void SetSpriteSortLayer(string sortingLayerName) {
		spriteRenderer.sortingLayerName = sortingLayerName;
		opLabel.sortingLayerID = SortingLayer.NameToID(sortingLayerName);
		valueLabel.sortingLayerID = SortingLayer.NameToID(sortingLayerName);
	}
}
