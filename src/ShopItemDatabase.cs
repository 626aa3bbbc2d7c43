/*
 * Builds ShopItemData entries for the health refill, revive, max-health upgrade, augment-slot
 * upgrade and each augment. Each factory fills the fields and supplies lambdas for description,
 * price and availability. These read the robot and shop at call time, so prices follow the robot's
 * current state. Upgrade caps come from the factory arguments and are captured by the availability
 * lambdas.
 */
using System;
using UnityEngine;

public class ShopItemDatabase
{
    public static ShopItemData CreateItemRefill()
    {
        ShopItemData itemData = new ShopItemData
        {
            id = ShopItemId.ItemRefill,
            type = ShopItemData.Type.Health,
            name = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_refill_item_name"),
            retrieveDesc = robot =>
            {
                string desc = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_refill_item_desc");
                // The description shows the robot's current max health.
                desc = desc.Replace("#health", robot.maxHealth.ToString());
                return desc;
            },
            calculatePrice = (robot, shop) =>
            {
                // The refill price scales with missing health: 7 of 10 health at healthPrice 20
                // costs 60. At full health isAvailable is false.
                return (robot.maxHealth - robot.Health) * shop.healthPrice;
            },
            isAvailable = robot =>
            {
                return robot.Health < robot.maxHealth;
            }
        };
        return itemData;
    }

    public static ShopItemData CreateItemRevive()
    {
        ShopItemData itemData = new ShopItemData
        {
            id = ShopItemId.ItemRevive,
            type = ShopItemData.Type.Health,
            name = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_revive_item_name"),
            retrieveDesc = robot =>
            {
                string desc = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_revive_item_desc");
                return desc;
            },
            calculatePrice = (robot, shop) =>
            {
                // Revive costs a flat healthPrice, however much health is missing.
                return shop.healthPrice;
            },
            isAvailable = robot =>
            {
                return robot.Health < robot.maxHealth;
            }
        };
        return itemData;
    }

    public static ShopItemData CreateItemMaxHealthUpgrade(int maxHealthUpgrade)
    {
        ShopItemData itemData = new ShopItemData();

        string text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_maxhealth_item_name");
        text = text.Replace("#numHealth", "1");
        itemData.id = ShopItemId.MaxHealthUpgrade;
        itemData.name = text;
        itemData.type = ShopItemData.Type.HealthUpgrade;
        itemData.retrieveDesc = (robot) =>
        {
            string desc = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_maxhealth_item_desc");
            desc = desc.Replace("#numHealth", "1");
            return desc;
        };
        itemData.calculatePrice = (robot, shop) =>
        {
            // Upgrades done are counted from a base of 10 max health. At maxHealth 12 the next
            // price is 750 × 1.05^3 ≈ 868, before the shop percentage and rounding by 100.
            int numUpgradesDone = robot.maxHealth - 10;

            float price = 750f * Mathf.Pow(1.05f, (float)(numUpgradesDone + 1));
            price *= shop.upgradePricePercentage;
            int rounded = MathX.RoundToNearestInt(price, 100.0f);
            return rounded;
        };
        itemData.isAvailable = (robot) => {
            // With a cap of 15, a robot already at 15 max health cannot buy more.
            return (robot.maxHealth + 1) <= maxHealthUpgrade;
        };

        return itemData;
    }

    public static ShopItemData CreateItemMaxAugmentUpgrade(int maxAugSlotsUpgrade)
    {
        ShopItemData itemData = new ShopItemData
        {
            id = ShopItemId.MaxAugmentUpgrade,
            type = ShopItemData.Type.AugmentUpgrade,
            name = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_maxaugment_item_name"),
            retrieveDesc = (robot) =>
            {
                string desc = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_maxaugment_item_desc");
                return desc;
            },
            calculatePrice = (robot, shop) =>
            {
                // Slot upgrades count from a base of 2. At 3 slots the price is 800 + 225 × 2^1.56
                // ≈ 1463, before the percentage and rounding.
                int numUpgradesDone = robot.maxEquippedAugments - 2;

                float price = 800f + 225f * Mathf.Pow((float)(numUpgradesDone + 1), 1.56f);
                price *= shop.upgradePricePercentage;
                int rounded = MathX.RoundToNearestInt(price, 100.0f);
                return rounded;
            },
            isAvailable = (robot) => {
                return (robot.maxEquippedAugments + 1) <= maxAugSlotsUpgrade;
            }
        };

        return itemData;
    }

    public static ShopItemData CreateShopItemDataFromAugmentId(string id, bool isHeartAugment = false)
    {
        ShopItemData itemData = new ShopItemData();
        AugmentData augmentData = AugmentDatabase.RetrieveAugmentDataById(id);
        itemData.id = augmentData.id;
        itemData.name = augmentData.name;
        itemData.type = ShopItemData.Type.Augment;
        itemData.retrieveDesc = (robot) =>
        {
            // augmentData is captured, so description and price read it on every call. Augment
            // entries are always available.
            return augmentData.desc;
        };
        itemData.calculatePrice = (robot, shop) =>
        {
            // Buying uses buyPricePercentage, while ShopItemData.CalculateSellPrice uses
            // sellPricePercentage on the same base price.
            return MathX.RoundToNearestInt(augmentData.Price * shop.buyPricePercentage, 10.0f);
        };
        itemData.isAvailable = (robot) =>
        {
            return true;
        };
        itemData.isHeartAugment = isHeartAugment;

        return itemData;
    }
}
