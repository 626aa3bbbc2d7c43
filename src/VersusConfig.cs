/*
 * Setup for a two-player versus battle: mode option, robot ids, online users, star and crown
 * values, and each side's augment list. CreateAugmentList draws both lists, evens out their tier
 * totals by giving the lower side one extra augment, and equips every drawn augment on its robot.
 */
using UnityEngine;
using System.Collections.Generic;

public class VersusConfig {

    public MPModeOption modeOption;
    public string p1RobotId;
    public string p2RobotId;

    // Online
    public RUser p1User;
    public RUser p2User;

    // P1 & P2
    public int p1Stars;
    public int p1CrownID;
    
    public int p2Stars;
    public int p2CrownID;

    // -------------------------------------------------------------------------

    public List<AugmentData> p1AugmentDataList;
    public List<AugmentData> p2AugmentDataList;

    // -------------------------------------------------------------------------

    public void CreateAugmentList(RRobot p1Robot, RRobot p2Robot, int numAugments) {
        var isSmallScreen = CustomUtil.IsDeviceHandheld();
		var numDefaultAugments = 20;

        if (modeOption.useAugments) {
            var unlockedRandomAugmentIdList = new List<string>();
            // All draws share one list passed by ref, so whatever one draw records in it is
            // visible to the next draw and to the balancing draw.
            p1AugmentDataList = AugmentDatabase.RetrieveRandomAugmentListForMPBattle(numAugments, numDefaultAugments, isSmallScreen, modeOption.winRule, ref unlockedRandomAugmentIdList);
            p2AugmentDataList = AugmentDatabase.RetrieveRandomAugmentListForMPBattle(numAugments, numDefaultAugments, isSmallScreen, modeOption.winRule, ref unlockedRandomAugmentIdList);

            var p1TotalTierValue = AugmentDatabase.RetrieveAugmentListTierValue(p1AugmentDataList);
            var p2TotalTierValue = AugmentDatabase.RetrieveAugmentListTierValue(p2AugmentDataList);

            // Balance - Add one more augment to the player with the lower total of tiers.
            if (p1TotalTierValue > p2TotalTierValue) {
                var tierDifference = p1TotalTierValue - p2TotalTierValue;
                var onePriceDelta = AugmentDatabase.RetrieveRandomAugmentListForMPBattle(1, tierDifference, isSmallScreen, modeOption.winRule, ref unlockedRandomAugmentIdList);
                p2AugmentDataList.AddRange(onePriceDelta);
            } else if (p2TotalTierValue > p1TotalTierValue) {
                var tierDifference = p2TotalTierValue - p1TotalTierValue;
                var onePriceDelta = AugmentDatabase.RetrieveRandomAugmentListForMPBattle(1, tierDifference, isSmallScreen, modeOption.winRule, ref unlockedRandomAugmentIdList);
                p1AugmentDataList.AddRange(onePriceDelta);
            }

            // Equipping runs after balancing, so the extra augment is equipped too.
            foreach (var data in p1AugmentDataList)
                p1Robot.augmentManager.OwnAndEquipAugment(data.id);

            foreach (var data in p2AugmentDataList)
                p2Robot.augmentManager.OwnAndEquipAugment(data.id);
        }
    }
}
