/*
 * Shows the season-reset screen: the previous rank, then a counter that climbs from zero toward
 * the new-season star reward and converts the running star count into a rank as it goes. Show
 * stores the old rank and the callback, fills the labels, disables OK and starts AnimateNewRank.
 * Only when the count reaches the reward does the coroutine enable OK and subscribe its handler.
 * Pressing OK unsubscribes, plays Outro and then invokes the stored callback.
 */
using System.Collections;
using UnityEngine;

public class RBOnlineNewSeasonUIView : SlideUIMenu
{
    public UnityEngine.UI.Text title;
    public UnityEngine.UI.Text seasonEndedLabel;
    public UnityEngine.UI.Text seasonDateLabel;
    public UnityEngine.UI.Text oldRankLabel;
    public UnityEngine.UI.Text oldRankValueLabel;
    public UnityEngine.UI.Text newRankLabel;
    public UnityEngine.UI.Text newRankValueLabel;
    public UnityEngine.UI.Text starGrantedLabel;
    public CustomUI.UIButton okButton;

    private int oldRank;
    private System.Action OnOkAction;
    
    public void Show (string seasonDate, int oldRank, System.Action OnOkAction)
    {
        this.oldRank = oldRank;
        this.OnOkAction = OnOkAction;

        title.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_new_season").ToUpper();
        okButton.GetComponentInChildren<UiTextButton>().SetText(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_ok").ToUpper());
        this.seasonEndedLabel.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_season_ended").ToUpper();
        this.oldRankLabel.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_previous_rank").ToUpper();
        this.newRankLabel.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_new_rank").ToUpper();
        // Slashes in the date become dots, so a/b/c is shown as a.b.c.
        seasonDateLabel.text = seasonDate.Replace("/", ".");
        oldRankValueLabel.text = oldRank.ToString();

        okButton.SetButtonActive(false);

        StartCoroutine(AnimateNewRank());

        MonoSingleton<AudioManager>.Instance.PlaySFX(MonoSingleton<GeneralAudioDatabase>.Instance.SlideIn, MonoSingleton<GeneralAudioDatabase>.Instance.SlideInLevel, false);
    }

    private IEnumerator AnimateNewRank()
    {
        float currentNumStars = 0;
        int rankNumStars = RankManager.RetrieveNewSeasonStarReward(oldRank);
        do
        {
            // Each loop pass adds ten times the last frame's duration. A 0.016 s frame adds 0.16
            // stars, so a reward of 20 takes roughly two seconds.
            currentNumStars += Time.deltaTime * 10f;

            // Truncation keeps the label to whole stars. Because this is a do/while, the body runs
            // at least once even for a reward of 0, so the labels are always filled.
            int stars = (int) currentNumStars;
            int rank = RankManager.NumStarsToRank(stars);
            
            string granted = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_stars_granted");
            granted = granted.Replace("#stars", stars.ToString());
            starGrantedLabel.text = granted.ToUpper();
            newRankValueLabel.text = rank.ToString();

            yield return new WaitForSeconds(Time.deltaTime);
        }
        while (currentNumStars < rankNumStars);

        // OK is enabled and subscribed only after the count finishes, so the screen cannot be
        // dismissed during the animation.
        okButton.SetButtonActive(true);
        okButton.OnClick += HandleOnOkButtonClick;
    }

    private void HandleOnOkButtonClick()
    {
        // Unsubscribing first keeps a second press during Outro from starting another outro and
        // calling the callback twice.
        okButton.OnClick -= HandleOnOkButtonClick;

        Outro(() =>
        {
            if (OnOkAction != null)
            {
                OnOkAction();
            }
        });
    }
}
