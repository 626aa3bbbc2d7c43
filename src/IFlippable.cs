using UnityEngine;

/// <summary>
/// Interface of the object which has ability to mirror write
/// （鏡文字化能力を持つオブジェクト用インターフェース）
/// </summary>
public interface IFlippable
{
    //　ひっくり返しイベント
    event OnFlipEvent OnFlip;
    //　表であるか否か
    bool FaceUp { get; set; }
    //　反転
    void Flip();
}
