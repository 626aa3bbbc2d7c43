/*
 * Shows a crown sprite tinted by the user's rank crown colour, and only online or in local rank
 * testing.
 */
using UnityEngine;

public class RBDockCrownView : MonoBehaviour {

    SpriteRenderer crownImage;

    void Awake() {
        this.crownImage = GetComponent<SpriteRenderer>();
        // Hidden until UpdateColor finds a crown.
        this.crownImage.gameObject.SetActive(false);
    }

    public void UpdateColor(RUser user) {
        if(Main.Instance.isOnline || GameConfig.testingOnlineRankFeaturesUsingLocal) {
            var crown = RankCrowns.Instance.GetCrown(user.crownID);
            // An unknown crown ID hides the sprite instead of keeping an old colour.
            if(crown != null) {
                this.crownImage.color = ColorX.HexToColor(crown.colour);
                this.crownImage.gameObject.SetActive(true);
            } else {
                this.crownImage.gameObject.SetActive(false);
            }
        } else {
            this.crownImage.gameObject.SetActive(false);
        }
    }
}
