/*
 * Holds one shop's stock and price settings: its id and HexData, the augment ids on offer, the
 * ones already sold out, a health price and three price percentages. The first constructor rolls
 * fresh prices, and the second takes every value as given. Both end in Init, which only assigns
 * the values.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShopData
{
    public ShopData(string shopId, HexData hexData, List<string> augmentIdList, bool isTournamentEnd = false)
    {
        this.isTournamentEnd = isTournamentEnd;

        int myHealthPointPrice;
        float myBuyPricePercentage;
        float mySellPricePercentage;
        float myUpgradePricePercentage;

        // A tournament-end shop uses the base health cost and percentages of 1; every other shop
        // randomizes all four values.
        if (isTournamentEnd)
        {
            myHealthPointPrice = RBGameProperties.HealthPointCost;
            myBuyPricePercentage = 1;
            mySellPricePercentage = 1;
            myUpgradePricePercentage = 1;
        }
        else
        {
            myHealthPointPrice = RandomX.PercentageRangeInt(RBGameProperties.HealthPointCost, 0.12f);
            myHealthPointPrice = MathX.RoundToNearestInt(myHealthPointPrice, 10f);
            myBuyPricePercentage = RandomX.RangeFloat(0.8f, 1.2f);
            // The sell range is tied to the buy roll and runs from 0.25 below it up to it, so a
            // buy of 1.1 gives a range of 0.85 to 1.1.
            mySellPricePercentage = RandomX.RangeFloat(myBuyPricePercentage - 0.25f, myBuyPricePercentage);
            myUpgradePricePercentage = RandomX.RangeFloat(0.8f, 1.2f);
        }

        Debug.Log("Creating shop with: health price = " + myHealthPointPrice + ", myBuyPricePercentage = " + myBuyPricePercentage 
                  + ", mySellPricePercentage = " + mySellPricePercentage + ", myUpgradePricePercentage = " + myUpgradePricePercentage);

        // A newly rolled shop starts with nothing sold out.
        Init(shopId, hexData, augmentIdList, new List<string>(), myHealthPointPrice, myBuyPricePercentage, mySellPricePercentage, myUpgradePricePercentage);
    }

    public ShopData(string shopId, HexData hexData, List<string> augmentIdList, List<string> soldOutAgumentList, int healthPrice, float buyPricePercentage, float sellPricePercentage, float upgradePricePercentage)
    {
        Init(shopId, hexData, augmentIdList, soldOutAgumentList, healthPrice, buyPricePercentage, sellPricePercentage, upgradePricePercentage);
    }
       
    public string id { get; private set; }
    public HexData hexData { get; private set; }
    public List<string> augmentIdList;
    public List<string> soldOutAgumentList;
    public int healthPrice;
    public float sellPricePercentage;
    public float buyPricePercentage;
    public float upgradePricePercentage;
    public bool isTournamentEnd;

    private void Init(string shopId, HexData hexData, List<string> augmentIdList, List<string> soldOutAgumentList, int healthPrice, float buyPricePercentage, float sellPricePercentage, float upgradePricePercentage)
    {
        id = shopId;
        this.hexData = hexData;
        // The caller's lists are stored by reference, not copied, so later changes made through
        // either reference show in both.
        this.augmentIdList = augmentIdList;
        this.soldOutAgumentList = soldOutAgumentList;
        this.healthPrice = healthPrice;
        this.sellPricePercentage = sellPricePercentage;
        this.buyPricePercentage = buyPricePercentage;
        this.upgradePricePercentage = upgradePricePercentage;
    }

    public int NumAvailableAugments
    {
        // Counts only and matches no ids. For example, 6 augments with 2 sold out gives 4, which
        // is correct only while each sold-out id also appears once in augmentIdList.
        get { return augmentIdList.Count - soldOutAgumentList.Count; }
    }
}
