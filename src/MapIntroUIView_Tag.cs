/*
 * Sets a tag's label and attaches it at the origin of a given parent at unit scale.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapIntroUIView_Tag : MonoBehaviour {

	public Text tagLabel;

	public void Init(Transform parent, string tagName) {
		tagLabel.text = tagName;
		transform.SetParent(parent);
		transform.localScale = Vector3.one;
		transform.localPosition = Vector3.zero;
	}
}
