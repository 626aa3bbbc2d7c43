/*
 * Labels a hazard token by its localized tag name and adds the hazard's image prefab under the
 * token holder.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapNarrativeUI_HazardToken : MonoBehaviour {

	public Text hazardLabel;
	public Transform hazardTokenHolder; 

	public void Init(string hazardId) {
		hazardLabel.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_tag_" + hazardId.ToLower()).ToUpper();

		GameObject tokenImagePref = MonoSingleton<RMAssetDatabase>.Instance.mapViewDatabase.RetrieveHazardTokenByHazardId(hazardId);
		GameObject tokenImage = Instantiate(tokenImagePref);
		// Only the parent is set here; the image's local position and scale are left as the
		// instantiated prefab has them.
		tokenImage.transform.SetParent(hazardTokenHolder);
	}
}
