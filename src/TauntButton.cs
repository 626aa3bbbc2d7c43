/*
 * A button that holds one taunt type and raises OnTauntButtonClick with that type when clicked.
 */
using System;
using UnityEngine;
using CustomUI;

public class TauntButton : UISelectableButton
{
    public event Action<TauntType> OnTauntButtonClick;

    private TauntType tauntType;

    public void Init(TauntType tauntType)
    {
        Debug.Log("Init: " + tauntType.ToString());

        this.tauntType = tauntType;

        // The key comes from the lowercased enum name; for example, Greeting gives
        // "rb_taunt_greeting", and the shown text is upper-cased.
        string textKey = "rb_taunt_" + tauntType.ToString().ToLower();
        SetText(MonoSingleton<LocalizedTextDatabase>.Instance.Get(textKey).ToUpper());

        OnClick += HandleOnClick;
    }

    void HandleOnClick()
    {
        Debug.Log("HandleOnClick");
        if (OnTauntButtonClick != null)
            OnTauntButtonClick(tauntType);
    }
}
