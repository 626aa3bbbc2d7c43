/// <summary>
/// String ids that ShopItemDatabase assigns to the shop entries that are not augments.
/// </summary>
public class ShopItemId
{
    public static string ItemRefill = "itemRefill";
    public static string ItemRevive = "itemRevive";
    public static string MaxHealthUpgrade = "MaxHealthUpgrade";
    public static string MaxAugmentUpgrade = "MaxAugmentUpgrade";
}
