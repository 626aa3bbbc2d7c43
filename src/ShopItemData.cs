/*
 * Describes one shop entry. Its id, name, type and heart flag are plain fields. Its description,
 * buy price and availability are delegates that ShopItemDatabase supplies and that are evaluated
 * for each robot. RetrieveUIViewIcon creates the icon prefab that matches the type, and
 * CalculateSellPrice gives the resale value.
 */
using System;
using UnityEngine;

public class ShopItemData
{
    public string id;
    public string name;
    public Type type;
    public bool isHeartAugment;

    public Func<RRobot, string> retrieveDesc;
    public Func<RRobot, ShopData, int> calculatePrice;
    public Func<RRobot, bool> isAvailable;

    public enum Type
    {
        Health,
        Augment,
        HealthUpgrade,
        AugmentUpgrade
    }

    public GameObject RetrieveUIViewIcon()
    {
        GameObject icon;
        if (type == Type.Augment)
        {
            // Augment icons are built from the augment data found by id; the final branch (Health
            // items) uses an icon looked up by id.
            AugmentModel model = new AugmentModel(AugmentDatabase.RetrieveAugmentDataById(id));
            icon = MonoBehaviour.Instantiate(MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase.augmentItemPrefab);
            icon.GetComponent<AugmentIconUIView>().SetModel(model);
        }
        else if (type == Type.HealthUpgrade)
        {
            icon = MonoBehaviour.Instantiate(MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase.upgradeItemPrefab);
        }
        else if (type == Type.AugmentUpgrade)
        {
            icon = MonoBehaviour.Instantiate(MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase.augmentUpgradeItemPrefab);
        }
        else
        {
            icon = MonoBehaviour.Instantiate(MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase.RetrieveItemIconById(id));
        }
        return icon;
    }

    public int CalculateSellPrice(RRobot robot, ShopData shopData)
    {
        // Only augments have a sell price: the augment's base price times sellPricePercentage,
        // rounded by MathX with step 10. Every other type returns 0.
        if (type == Type.Augment)
        {
            AugmentModel model = new AugmentModel(AugmentDatabase.RetrieveAugmentDataById(id));
            var price = model.augmentData.Price;
            return MathX.RoundToNearestInt(price * shopData.sellPricePercentage, 10.0f);
        }
        return 0;
    }

    public bool IsAugment { get { return type == Type.Augment; } }
}
