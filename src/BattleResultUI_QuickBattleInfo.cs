/*
 * Fills the quick battle result panel with overkill and damage taken, then computes a rank from
 * the battle index, health and overkill. The rank is saved as this battle's best only when it
 * beats the stored value. After that, platform progress stats are refreshed and the star animation
 * plays for the rank.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using CustomUI;
using System;

public class BattleResultUI_QuickBattleInfo : MonoBehaviour
{
    public TextMeshProUGUI overkillTitle;
    public TextMeshProUGUI damageTitle;
    public TextMeshProUGUI overkillValueLabel;
    public TextMeshProUGUI damageValueLabel;

    public TournamentEndUI_StarRank starRank;

    public void Init(RBRobot robot, int overkillValue)
    {
        // This is damage taken, not current health: maxHealth 100 and Health 35 give 65.
        var currentHealth = robot.robot.maxHealth - robot.robot.Health;
        overkillTitle.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_overkill").ToUpper();
        overkillValueLabel.text = overkillValue.ToString();
        damageTitle.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_damage_taken").ToUpper();
        damageValueLabel.text = currentHealth.ToString();
        var rank = QuickBattleData.CalculateQuickBattleRank(
            PersistentMonoSingleton<Main>.Instance.currentQuickBattleData.index, 
            robot.robot.Health,robot.robot.maxHealth, overkillValue);
        // The save key is the best-rank id joined with the quick battle index, so each quick
        // battle keeps its own best.
        var previousRank = GameSaveManager.RetrieveIntValue(
                    GameSaveDataId.quickBattleBestRank + PersistentMonoSingleton<Main>.Instance.currentQuickBattleData.index);
        // The comparison is strictly greater, so an equal rank leaves the stored value unchanged.
        if (rank > previousRank)
        {
            GameSaveManager.StoreIntValue(
                GameSaveDataId.quickBattleBestRank + PersistentMonoSingleton<Main>.Instance.currentQuickBattleData.index, rank);
        }
        PersistentMonoSingleton<PlatformManager>.Instance.UpdateGameProgressStat();
        starRank.Init();
        starRank.ShowAnimation(rank);
    }

}
