/*
 * Sets up one multiplayer mode button from an MPModeOption. It shows the localized name and
 * description, the icon for the option's win rule, and its life and battle count. Clicks are
 * passed on as OnModeButtonClick with that option.
 */
using System;
using UnityEngine;

public class SelectMultiplayerGameModeUI_ModeButton : CustomUI.UISelectableButton
{
    public event Action<MPModeOption> OnModeButtonClick;

    public TMPro.TextMeshProUGUI title;
    public GameObject battlesIcon;
    public GameObject cashIcon;
    public UnityEngine.UI.Text description;
    public UnityEngine.UI.Text healthLabel;
    public UnityEngine.UI.Text numBattlesLabel;
    public GameObject locked;
    public GameObject unlocked;

    private MPModeOption optionSet;

    public void Init(MPModeOption optionSet, bool isUnlocked)
    {
        this.optionSet = optionSet;
        // Keys follow the form rb_<id>_onlinemode_name and rb_<id>_onlinemode_desc. The name is
        // upper-cased by the database's own ToUpper, while the description uses string.ToUpper.
        this.title.text = MonoSingleton<LocalizedTextDatabase>.Instance.ToUpper(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_" + optionSet.id + "_onlinemode_name"));
        this.description.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_" + optionSet.id + "_onlinemode_desc").ToUpper();
        // One icon shows for Battles or for Money; any other win rule shows neither.
        this.battlesIcon.SetActive(optionSet.winRule == MultiplayerWinRule.Battles);
        this.cashIcon.SetActive(optionSet.winRule == MultiplayerWinRule.Money);
        this.healthLabel.text = optionSet.life.ToString();
        this.numBattlesLabel.text = optionSet.numBattles.ToString();
        OnClick += HandleOnClick;

        locked.SetActive(!isUnlocked);
        unlocked.SetActive(isUnlocked);

        SetButtonActive(isUnlocked);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        // Undoes the subscription made in Init.
        OnClick -= HandleOnClick;
    }

    private void HandleOnClick()
    {
        if (OnModeButtonClick != null)
        {
            OnModeButtonClick(optionSet);
        }
    }
}
