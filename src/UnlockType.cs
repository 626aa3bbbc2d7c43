using UnityEngine;

/// <summary>
/// Describes pattern of Unlocking series
/// （シリーズの解除のパターンを記した型）
/// </summary>
public enum UnlockType
{
    //　BoolDataの[0]を参照して解除の判定するパターン（既存の作品）
    BoolValue,

    //　IntegerDataの[0]が0以上か否かで解除を判定するパターン（新規作品はこちらを推奨）
    IntegerValue
}
