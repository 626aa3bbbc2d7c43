/*
 * Fills the extra-move token's label with localized, uppercased text.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapNarrativeUI_ExtraMoveToken : MonoBehaviour {

	public Text turnLabel; 

	public void Init() {
		turnLabel.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_extraMove").ToUpper();	
	}
}
