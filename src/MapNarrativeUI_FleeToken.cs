/*
 * Fills the flee token's label with localized, uppercased text.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapNarrativeUI_FleeToken : MonoBehaviour {

	public Text turnLabel; 

	public void Init() {
		turnLabel.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_flee").ToUpper();	
	}
}
