using System;
using UnityEngine;

/// <summary>
/// Type describing how to split letters and to display
/// （文字をどのように分割して表示するかを記した型）
/// </summary>
public enum TypedTextSplitMode
{
    //　単語で
    Word,
    //　文字で（日本語などこっちがお勧め）
    Character,
    //　任意の文字で（配列の要素で文や単語または文字を指定する）
    Custom
}
