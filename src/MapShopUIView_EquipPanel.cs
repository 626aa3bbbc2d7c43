/*
 * Common base for augment panels; each subclass reports whether it holds equipped or unequipped
 * augments.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class MapShopUIView_EquipPanel : MonoBehaviour
{
    public abstract EquipPanelType equipType { get; }
}
