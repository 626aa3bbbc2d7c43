/*
 * Shows the new-arena slide panel. Show builds the name and description keys from the lower-cased
 * map id and instantiates that arena's intro disc under the holder. The OK handler unhooks itself
 * and passes the stored callback to Outro.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using CustomUI;

public class UnlockedArenaUIView : SlideUIMenu
{
    public Text newArenaLabel;

    public Transform locationDiscHolder;

    public Text newLabel;
    public Text arenaNameLabel;
    public TMPro.TextMeshProUGUI arenaDescLabel;

    public UIButton okButton;

    private Action onEndAction;
    public void Show(HexMapId mapId, Action onEndAction)
    {
        this.onEndAction = onEndAction;

        newArenaLabel.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_new_arena").ToUpper();
        okButton.GetComponentInChildren<UiTextButton>().SetText(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_ok").ToUpper());
        newLabel.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_new").ToUpper();

        // For example, a map id printing as Forest looks up rb_arena_forest_name and
        // rb_arena_forest_desc.
        arenaNameLabel.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_arena_" + mapId.ToString().ToLower() + "_name").ToUpper();
        arenaDescLabel.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_arena_" + mapId.ToString().ToLower() + "_desc").ToUpper();

        GameObject discPrefab = UnityEngine.Object.Instantiate(MonoSingleton<RMAssetDatabase>.Instance.mapViewDatabase.RetrieveArenaIntroDiscByMapId(mapId)) as GameObject;
        // SetParent keeps world position by default, so local position and scale are reset
        // afterwards to seat the disc in the holder.
        discPrefab.transform.SetParent(locationDiscHolder);
        discPrefab.transform.localPosition = Vector3.zero;
        discPrefab.transform.localScale = Vector3.one;

        okButton.OnClick += OnOKButtonClick;

        MonoSingleton<AudioManager>.Instance.PlaySFX(MonoSingleton<GeneralAudioDatabase>.Instance.SlideIn, MonoSingleton<GeneralAudioDatabase>.Instance.SlideInLevel);
    }

    public void OnOKButtonClick()
    {
        okButton.OnClick -= OnOKButtonClick;

        Outro(onEndAction);
    }
}
