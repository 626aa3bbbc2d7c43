using System;

/// <summary>
/// Delegate method for Flipping Event
/// （ひっくり返しイベントのデリゲート型）
/// </summary>
public delegate void OnFlipEvent(bool faceUp);
