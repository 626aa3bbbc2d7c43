/*
 * Reveals star icons one by one. Init hides every star, then ShowAnimation waits one second and
 * turns on the first numStars at half-second steps. For example, three stars appear at 1, 1.5 and
 * 2 seconds. numStars must not exceed stars.Length.
 */
using System.Collections;
using UnityEngine;

public class TournamentEndUI_StarRank : MonoBehaviour
{
    #region Variables
    public GameObject[] stars;
    #endregion

    #region Init
    public void Init()
    {
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].SetActive(false);
        }
    }
    #endregion

    #region Animations
    public void ShowAnimation(int numStars)
    {
        StartCoroutine(AnimationCoroutine(numStars));
    }

    private IEnumerator AnimationCoroutine(int numStars)
    {
        yield return new WaitForSeconds(1f);

        for (int i = 0; i < numStars; i++)
        {
            stars[i].SetActive(true);

            yield return new WaitForSeconds(0.5f);
        }
    }
    #endregion
}
