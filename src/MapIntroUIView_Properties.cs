/*
 * Shows a map's hazards as tag prefabs placed in fixed holder slots, or shows a localized "no
 * hazard" label when the map has none. Init first destroys the tags from any earlier call, so the
 * view can be reused for another map.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MapIntroUIView_Properties : MonoBehaviour {

	public Text noHazardLabel;
	public Transform[] tagHolderList;
	List<Transform> tagList; 

	public void Init(MapProperties mapProperties) {
		if(tagList != null) {
			// Null entries are skipped, because a tag may already have been destroyed along with
			// its parent.
			for(int i=0; i < tagList.Count; i++) {
				if(tagList[i] != null) Destroy(tagList[i].gameObject);
			}
			tagList.Clear();
		}
		if(mapProperties.NumHazards > 0) {
			ShowHazardTagList(mapProperties);
			noHazardLabel.gameObject.SetActive(false);
		} else {
			noHazardLabel.gameObject.SetActive(true);
			noHazardLabel.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_no_hazard").ToUpper(); 
		}
	}

	void ShowHazardTagList(MapProperties mapProperties) {

		tagList = new List<Transform>();

		// Tags follow the order of HazardId.HazardList, not the map's own order, so the slot a
		// hazard lands in depends on its index in that list.
		for (int i=0; i < HazardId.HazardList.Count; i++) {
			string hazardId = HazardId.HazardList[i];
			if (mapProperties.HasHazard(hazardId)) {
				GameObject spritePref = MonoSingleton<RMAssetDatabase>.Instance.mapViewDatabase.RetrieveArenaIntroTagByHazardId (hazardId);
				MapIntroUIView_Tag tag = Instantiate (spritePref).GetComponent<MapIntroUIView_Tag> ();
				// The tag first parents itself to this view; PutTagInHolder then moves it into its
				// slot.
				tag.Init (transform, MonoSingleton<LocalizedTextDatabase> .Instance.Get ("rb_tag_" + hazardId.ToLower ()).ToUpper ());
				tagList.Add (tag.transform);
			}
		}

		// Tag i goes into tagHolderList[i], so there must be at least as many holders as hazards
		// shown.
		for(int i=0; i <tagList.Count; i ++) {
			PutTagInHolder(tagList[i], i );
		}

		//arrange tags
		if(tagList.Count == 1) {
			tagHolderList[0].localPosition = Vector3X.SetY(Vector3X.SetX(tagHolderList[0].localPosition, 0), 0 );
		} 
		else if(tagList.Count == 2) {
			tagHolderList[0].localPosition = Vector3X.SetY(tagHolderList[0].localPosition, 0 );
			tagHolderList[1].localPosition = Vector3X.SetY(tagHolderList[1].localPosition, 0 );
		}
		else if(tagList.Count == 3) {
			tagHolderList[2].localPosition = Vector3X.SetX(tagHolderList[2].localPosition, 0 );
		}

	}

	void PutTagInHolder(Transform tag, int index){
		tag.SetParent(tagHolderList[index]);
		tag.localPosition = Vector3.zero;
		tag.localScale = Vector3.one;
	}
}
