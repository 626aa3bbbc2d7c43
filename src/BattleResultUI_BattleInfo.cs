/*
 * Fills the tournament money breakdown for the winning robot. It adds the arch enemy bonus to the
 * robot's money and sums five sources into the total. Each amount is shown with the money sprite
 * tag. One analytics event is sent per source with a positive amount, and the received damage and
 * earned total are saved on the robot.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using CustomUI;
using System;

public class BattleResultUI_BattleInfo : MonoBehaviour 
{
    public GameObject archEnemyBonusRow;
    public TextMeshProUGUI damageBonusTitle;
    public TextMeshProUGUI overkillBonusTitle;
    public TextMeshProUGUI archEnemyBonusTitle;
    public TextMeshProUGUI cashTokensTitle;
    public TextMeshProUGUI chainBonusTitle;
    public TextMeshProUGUI totalTitle;

    public TextMeshProUGUI damageBonusValue;
    public TextMeshProUGUI overkillBonusValue;
    public TextMeshProUGUI archEnemyBonusValue;
    public TextMeshProUGUI cashTokensValue;
    public TextMeshProUGUI chainBonusValue;
    public TextMeshProUGUI totalValue;

    public void Init(RBRobot robot, bool isOpponentArchEnemy, bool isCashWinRule)
    {
        damageBonusTitle.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_damage_bonus").ToUpper();
        overkillBonusTitle.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_overkill_bonus").ToUpper();
        archEnemyBonusTitle.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_archenemy_bonus").ToUpper();
        cashTokensTitle.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_cash_tokens").ToUpper();
        chainBonusTitle.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_chain_bonus").ToUpper();
        totalTitle.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_total").ToUpper();

        // A fixed 1500 when the opponent is the arch enemy. This is the only amount credited to
        // Money here, and each call to Init credits it again.
        var archEnemyBonus = isOpponentArchEnemy ? 1500 : 0;
        robot.robot.Money += archEnemyBonus;
        // The total is for display and record only. For example, damage 200, overkill 50, tokens
        // 0, arch 1500 and chain 100 give 1850.
        var earnedExtraMoney = (robot.damageBonusValue + robot.overkillBonusValue + 
                robot.cashTokenCash + archEnemyBonus + robot.chainBonusValue);
        var moneyTag = MonoSingleton<LocalizedTextDatabase>.Instance.RetrieveCustomSpriteTag("_money_");
        damageBonusValue.text = moneyTag + " " + robot.damageBonusValue;
        overkillBonusValue.text = moneyTag + " " + robot.overkillBonusValue;
        archEnemyBonusValue.text = moneyTag + " " + archEnemyBonus;
        cashTokensValue.text = moneyTag + " " + robot.cashTokenCash;
        chainBonusValue.text = moneyTag + " " + robot.chainBonusValue;
        totalValue.text = moneyTag + " " + earnedExtraMoney;
        SendEvents(robot, archEnemyBonus);
        // In multiplayer the arch enemy row is hidden, and the cash token title and value follow
        // isCashWinRule.
        if( PersistentMonoSingleton<Main>.Instance.isMultiplayer )
        {
            archEnemyBonusRow.SetActive(false);
            cashTokensTitle.gameObject.SetActive(isCashWinRule);
            cashTokensValue.gameObject.SetActive(isCashWinRule);
        }

        // Runs after the multiplayer block, so the arch enemy row's final state depends only on
        // whether the bonus is positive.
        archEnemyBonusRow.SetActive(archEnemyBonus > 0);
        // Stored after display so later screens can read the figures for the battle just finished.
        robot.robot.lastBattleReceivedDamage = robot.robot.receivedDamage;
        robot.robot.lastBattleEarnedMoney = earnedExtraMoney;
    }


    /// <summary>
    /// Sends one GainGold event per source, tagged with that source. Zero or negative amounts send
    /// nothing, so a battle with no bonuses sends no events.
    /// </summary>
    private void SendEvents(RBRobot robot, int archEnemyBonus)
    {
        if (robot.damageBonusValue > 0)
        {
            AnalyticsEventManager.SendEvent(EventId.GainGold,
                EventParameterId.Value, robot.damageBonusValue,
                EventParameterId.Source, EventParameterValue.SourceDamageGold);
        }

        if (robot.overkillBonusValue > 0)
        {
            AnalyticsEventManager.SendEvent(EventId.GainGold,
                EventParameterId.Value, robot.overkillBonusValue,
                EventParameterId.Source, EventParameterValue.SourceOverkillGold);
        }

        if (archEnemyBonus > 0)
        {
            AnalyticsEventManager.SendEvent(EventId.GainGold,
                EventParameterId.Value, archEnemyBonus,
                EventParameterId.Source, EventParameterValue.SourceArchEnemyGold);
        }

        if (robot.cashTokenCash > 0)
        {
            AnalyticsEventManager.SendEvent(EventId.GainGold,
                EventParameterId.Value, robot.cashTokenCash,
                EventParameterId.Source, EventParameterValue.SourceTokenGold);
        }

        if (robot.chainBonusValue > 0)
        {
            AnalyticsEventManager.SendEvent(EventId.GainGold,
                EventParameterId.Value, robot.chainBonusValue,
                EventParameterId.Source, EventParameterValue.SourceChainGold);
        }
    }
}
