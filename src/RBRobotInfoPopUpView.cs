/*
 * Fills the map robot pop-up with the robot's name, arch-enemy, health, money and terrain gain,
 * followed by its equipped augments. The payload is cast to RobotInfoPopUpData, so any other type
 * throws. Money and terrain gain get inline sprite-icon tags. The augment area either lists one
 * icon per equipped augment or shows a localized "no augments" message.
 */
using System;
using UnityEngine;

public class RBRobotInfoPopUpView : RBInfoPopUpView 
{
    // Properties ------------------------
    public TMPro.TextMeshProUGUI robotNameLabel;
    public TMPro.TextMeshProUGUI robotTargetLabel;

    public TMPro.TextMeshProUGUI robotHealthLabel;
    public TMPro.TextMeshProUGUI robotMoneyLabel;
    public TMPro.TextMeshProUGUI robotTerrainGainLabel;

    public TMPro.TextMeshProUGUI noAugmentsLabel;

    /// <summary>
    /// Fixed pool of icon views, one per visible augment slot.
    /// </summary>
    public AugmentIconUIView[] augmentIconList;

    public GameObject augments;
    public GameObject noAugments;

    // Overridden Methods ----------------
    protected override void UpdateData(System.Object data)
    {
        RobotInfoPopUpData popUpData = (RobotInfoPopUpData)data;

        string archEnemyName = popUpData.archEnemyName;

        robotNameLabel.text = popUpData.robot.RobotName.ToUpper();
        robotTargetLabel.text = archEnemyName.ToUpper();

        string moneyTag = MonoSingleton<LocalizedTextDatabase>.Instance.RetrieveCustomSpriteTag("_money_");
        string hexGainIconTag = MonoSingleton<LocalizedTextDatabase>.Instance.RetrieveCustomSpriteTag("_terrainGain_");

        robotHealthLabel.text = popUpData.robot.Health + "";
        robotMoneyLabel.text = moneyTag + " " + popUpData.robot.Money;
        robotTerrainGainLabel.text = hexGainIconTag + " " + popUpData.terrainGain;

        ShowAugmentList(popUpData.robot);
    }

    private void ShowAugmentList(RRobot robot)
    {
        if (robot.augmentManager.NumEquippedAugments > 0) {
            // Stealth applies only to AI robots that have the stealth augment equipped.
            bool isStealthActive = robot.augmentManager.HasEquippedAugmentById(AugmentId.AugmentStealth) && robot.isAI;

            for (int i = 0; i < augmentIconList.Length; i++) {
                AugmentIconUIView augmentIconUIView = augmentIconList[i];

                // Slots past the equipped count are hidden. When more augments are equipped than
                // there are icons, the extra augments are not shown.
                if (i < robot.augmentManager.equippedAugmentList.Count) {
                    AugmentModel augmentModel = robot.augmentManager.equippedAugmentList[i];

                    // Under stealth, battle augments keep their slot but their icon is switched to
                    // hidden.
                    bool isEquippedAugmentHidden = augmentModel.augmentData.IsBattle && isStealthActive;

                    augmentIconUIView.SetModel(augmentModel);
                    augmentIconUIView.SetHidden(isEquippedAugmentHidden);
                    augmentIconUIView.gameObject.SetActive(true);
                }
                else {
                    augmentIconUIView.gameObject.SetActive(false);
                }
            }

            // Exactly one of the augment list and the no-augments panel is active at a time.
            augments.SetActive(true);
            noAugments.SetActive(false);
        }
        else {
            augments.SetActive(false);
            noAugments.SetActive(true);
            noAugmentsLabel.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_no_augments").ToUpper();
        }
    }
}
