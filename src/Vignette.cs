/*
 * Each LateUpdate sets the alpha of every listed Image's color to the alpha field, so animating
 * that one value fades them all.
 */
using UnityEngine;
using UnityEngine.UI;

public class Vignette : MonoBehaviour {

    public float alpha;

    public Image[] imageList;

    void LateUpdate()
    {
        for(int i = 0; i < imageList.Length; i++)
        {
            Image image = imageList[i];
            image.color = image.color.SetAlpha(alpha);
        }
    }
}
