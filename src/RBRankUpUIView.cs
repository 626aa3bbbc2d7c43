/*
 * Animates a star total moving from one value to another, one star every half second, and updates
 * the rank number and star row whenever a rank boundary is crossed. RankManager maps a total to
 * its rank, the stars held within that rank and the stars a rank needs; the star holder takes
 * 1-based star indices. The OK button stays disabled until the total reaches its target, and
 * clicking it plays the outro before raising OnContinue.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;
using I2.Loc;
using UnityEngine.UI;

public class RBRankUpUIView : SlideUIMenu {

    public Text rankTitle;
    public Text rankValue;

    public UILabelAndImageHolder totalNumStarHolder;

    public AnimationHandler2 rankHexAnimator;

    public RBRankUpUI_StarHolder stars;

    public CustomUI.UIButton okButton;

    public event Action OnContinue;

    /// <summary>
    /// currentNumStars is stepped toward targetNumStars by AnimateRank.
    /// </summary>
    int currentNumStars;
    int targetNumStars;

    public void Show(int currentNumStars, int targetNumStars)
    {
        OnScreenLog.Add("RBRankUpUIView Show: currentNumStars = " + currentNumStars + ", targetNumStars = " + targetNumStars);
        this.currentNumStars = currentNumStars;
        this.targetNumStars = targetNumStars;

        StartCoroutine(AnimateRank());

        okButton.GetComponentInChildren<UiTextButton>().SetText(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_ok"));
        okButton.SetButtonActive(false);
        // Each Show adds this handler; HandleOnContinueClick removes it.
        okButton.OnClick += HandleOnContinueClick;

        MonoSingleton<AudioManager>.Instance.PlaySFX(MonoSingleton<GeneralAudioDatabase>.Instance.SlideIn, MonoSingleton<GeneralAudioDatabase>.Instance.SlideInLevel, false);
    }

    private IEnumerator AnimateRank()
    {
        // +1 when gaining stars, -1 when losing; equal totals skip the loop entirely.
        int sign = (int) Mathf.Sign(targetNumStars - currentNumStars);

        int currentRank = RankManager.NumStarsToRank(currentNumStars);
        int currentRankNumStars = RankManager.RetrieveRankNumStars(currentNumStars);

        Debug.Log("RANK: " + currentRank);

        int numStarsForNextRank = RankManager.NumStarsForNextRank(currentRank);

        rankValue.text = currentRank.ToString();
        stars.Init(currentRankNumStars, numStarsForNextRank);

        totalNumStarHolder.UpdateLabel(currentNumStars.ToString());

        yield return new WaitForSeconds(1);

        while (currentNumStars != targetNumStars)
        {
            yield return new WaitForSeconds(0.5f);

            currentNumStars += sign;

            int prevNumStarsForRank = numStarsForNextRank;

            currentRank = RankManager.NumStarsToRank(currentNumStars);
            currentRankNumStars = RankManager.RetrieveRankNumStars(currentNumStars);
            numStarsForNextRank = RankManager.NumStarsForNextRank(currentRank);

            Debug.Log("RANK NUM STARS (" + currentRank + "): " + currentNumStars + "- " + currentRankNumStars + " - " + prevNumStarsForRank);

            // Gaining into a new rank leaves 0 stars within it: with 5 stars per rank the fifth
            // star lights first, then after 1.75 s the rank number changes and the row resets to 0
            // of the new rank's count.
            if (sign > 0 && currentRankNumStars == 0)
            {
                stars.SetStarActive(prevNumStarsForRank, true);

                totalNumStarHolder.UpdateLabel(currentNumStars.ToString());

                yield return new WaitForSeconds(1.75f);

                rankValue.text = currentRank.ToString();
                rankHexAnimator.Play("RankUp");
                stars.Init(currentRankNumStars, numStarsForNextRank);

                yield return new WaitForSeconds(1);
            }
            else if (sign < 0 && currentRankNumStars == numStarsForNextRank - 1)
            {
                rankValue.text = currentRank.ToString();
                rankHexAnimator.Play("RankDown");

                Debug.Log("RANK: " + currentRank);
                stars.Init(numStarsForNextRank, numStarsForNextRank);

                yield return new WaitForSeconds(1);

                stars.SetStarActive(currentRankNumStars + 1, false);

                totalNumStarHolder.UpdateLabel(currentNumStars.ToString());

                yield return new WaitForSeconds(0.5f);
            }
            else
            {
                // Star indices are 1-based: going from 2 to 3 stars lights star 3, going from 3 to
                // 2 turns star 3 off.
                if (sign > 0)
                {
                    stars.SetStarActive(currentRankNumStars, true);
                }
                else
                {
                    stars.SetStarActive(currentRankNumStars + 1, false);
                }

                totalNumStarHolder.UpdateLabel(currentNumStars.ToString());

                yield return new WaitForSeconds(0.5f);
            }

        }

        okButton.SetButtonActive(true);
    }

    void HandleOnContinueClick()
    {
        okButton.OnClick -= HandleOnContinueClick;

        Outro(() => {
            if (OnContinue != null)
            {
                OnContinue();
            }
        });
    }
}
