/*
 * Sets up one quick-battle button from a QuickBattleData entry and passes clicks on as
 * OnQuickBattleClick with that entry. Init must run before any click, because it stores the data
 * and subscribes to the base button's OnClick. It fills both the locked and the unlocked labels
 * and images, then shows only the set that matches isUnlocked.
 */
using System;
using UnityEngine;

public class QuickBattleButton : CustomUI.UISelectableButton
{
    public event Action<QuickBattleData> OnQuickBattleClick;
    
    public UnityEngine.UI.Text lockedQuickBattleLabel;
    public UnityEngine.UI.Text quickBattleLabel;
    public UnityEngine.UI.Text lockedRobotNameLabel;
    public UnityEngine.UI.Text robotNameLabel;
    public UnityEngine.UI.Image lockedRobotImage;
    public UnityEngine.UI.Image robotImage;
    public GameObject starHolder;
    /// <summary>
    /// Filled only when Init runs with isUnlocked true; otherwise it stays null.
    /// </summary>
    private RBRankUpUI_Star[] stars;

    public GameObject locked;
    public GameObject unlocked;

    private QuickBattleData quickBattleData;

    public void Init(QuickBattleData quickBattleData, bool isUnlocked)
    {
        this.quickBattleData = quickBattleData;
        // Each call to Init adds one more subscription, so calling it twice raises
        // OnQuickBattleClick twice per click.
        OnClick += HandleOnClick;

        locked.SetActive(!isUnlocked);
        unlocked.SetActive(isUnlocked);

        CharacterProperties characterProperties = MonoSingleton<CharacterManager>.Instance.RetrieveCharacter(quickBattleData.aiRobotId);

        // Battle numbers shown are one-based: index 0 shows the localized rb_battle text followed
        // by 1.
        string quickGameString = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_battle") + " " + (quickBattleData.index + 1);

        if (GameConfig.isPressCopy)
        {
            // Both of these overrides apply only to locked entries, and they set the same text, so
            // the order of the two checks does not matter.
            if (!isUnlocked && (quickBattleData.index > GameConfig.maxTournamentQB))
            {
                quickGameString = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_notAvailable").ToUpper();
            }
        }

        if (PersistentMonoSingleton<PlatformManager>.Instance.GetIsTrial())
        {
            // In trial mode, locked entries from index 4 onward read as not available; indices 0
            // to 3 keep their numbered label.
            if (!isUnlocked && quickBattleData.index > 3)
            {
                quickGameString = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_notAvailable").ToUpper();
            }
        }

        lockedQuickBattleLabel.text = quickGameString.ToUpper();
        quickBattleLabel.text = quickGameString.ToUpper();
        // The locked face hides the robot name but still shows the robot's sprite.
        lockedRobotNameLabel.text = "?????";
        robotNameLabel.text = characterProperties.Name.ToUpper();
        lockedRobotImage.sprite = characterProperties.quickBattleButtonSprite;
        robotImage.sprite = characterProperties.quickBattleButtonSprite;

        if (isUnlocked)
        {
            stars = starHolder.GetComponentsInChildren<RBRankUpUI_Star>();
            // The save key combines the base id with the battle index, so each battle keeps its
            // own best rank. With rank 3, the first three stars in child order light up and the
            // rest are switched off.
            int rank = GameSaveManager.RetrieveIntValue(GameSaveDataId.quickBattleBestRank + quickBattleData.index);
            for (int i = 0; i < stars.Length; i++)
            {
                bool isActive = i < rank;
                stars[i].SetStarActive(isActive, false);
            }
        }

        SetButtonActive(isUnlocked);
    }

    private void HandleOnClick()
    {
        if (OnQuickBattleClick != null)
        {
            OnQuickBattleClick(quickBattleData);
        }
    }
}
