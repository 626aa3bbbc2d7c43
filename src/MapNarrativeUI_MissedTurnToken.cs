/*
 * Fills the missed-turn token's label with localized "rb_turnEnds" text; numMissedTurns does not
 * appear in the label.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapNarrativeUI_MissedTurnToken : MonoBehaviour {

	public Text turnLabel; 

	public void Init(int numMissedTurns) {
		turnLabel.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_turnEnds").ToUpper();	
	}
}
