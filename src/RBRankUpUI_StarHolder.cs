/*
 * Shows the first maxStars stars and lights the first numActiveStars without animation;
 * SetStarActive takes a 1-based index, so index 1 animates stars[0].
 */
using UnityEngine;

public class RBRankUpUI_StarHolder : MonoBehaviour {

    public RBRankUpUI_Star[] stars;

    public void Init(int numActiveStars, int maxStars)
    {
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].gameObject.SetActive(i < maxStars);

            stars[i].SetStarActive(i < numActiveStars, false);
        }
    }

    public void SetStarActive(int index, bool isActive)
    {
        stars[index - 1].SetStarActive(isActive, true);
    }

}
