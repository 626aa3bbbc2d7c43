using System;
using UnityEngine;

/// <summary>
/// Type that specifies whether the displayed caption shows "装備" or "装備解除"
/// （表示するキャプションが「装備」か「装備解除」かを指定する型）
/// </summary>
public enum EquipPanelType
{
    //　装備（デフォルト）
    Equip,
    //　装備解除
    Unequip
}
