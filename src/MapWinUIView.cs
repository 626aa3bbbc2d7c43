/*
 * Shows the arena victory screen. It sets a localized message naming the conquered arena, the
 * money reward, and a button whose text depends on whether this is the tournament's last arena. It
 * also instantiates an arena disc under locationDisc. Next unsubscribes itself, runs the slide-out
 * and then raises OnNext.
 */
using System;
using TMPro;
using UnityEngine;
using CustomUI;

public class MapWinUIView : SlideUIMenu
{
    public event Action OnNext;

    public TextMeshProUGUI titleLabel;
    public TextMeshProUGUI messageLabel;
    public TextMeshProUGUI rewardTitle;
    public TextMeshProUGUI rewardLabel;

    public Transform locationDisc;

    public UIButton nextButton;

    public void Show(MapProperties mapProperties)
    {
        string message = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_conquer_arena");
        string mapIdText = mapProperties.mapId.ToString().ToLower();
        // The arena name key is built from the lowercased map id, as "rb_arena_" + id + "_name".
        string arenaName = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_arena_" + mapIdText + "_name");
        message = message.Replace("#arenaName", arenaName);

        titleLabel.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_victory").ToUpper();
        messageLabel.text = message.ToUpper();

        int reward = mapProperties.reward;

        var moneyTag = MonoSingleton<LocalizedTextDatabase>.Instance.RetrieveCustomSpriteTag("_money_");

        rewardTitle.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_reward").ToUpper();
        // The reward shows as the money sprite tag, a space and the integer amount, with no
        // localized formatting.
        rewardLabel.text = moneyTag + " " + reward;

        // The last arena of the current tournament shows the rb_ok text; any other arena shows
        // rb_next_arena.
        string advanceMessageId = PersistentMonoSingleton<Main>.Instance.currentTournament.IsCurrentArenaLast ?
        "rb_ok" : "rb_next_arena";
        nextButton.GetComponentInChildren<UiTextButton>().SetText(MonoSingleton<LocalizedTextDatabase>.Instance.Get(advanceMessageId).ToUpper());

        // Each call to Show instantiates a new disc and parents it under locationDisc at its local
        // origin.
        GameObject arenaDisc = Instantiate(MonoSingleton<RMAssetDatabase>.Instance.mapViewDatabase.RetrieveArenaIntroDiscByMapId(mapProperties.mapId));
        arenaDisc.transform.SetParent(locationDisc);
        arenaDisc.transform.localPosition = Vector3.zero;

        nextButton.OnClick += OnNextButtonClick;

        MonoSingleton<AudioManager>.Instance.PlaySFX(MonoSingleton<GeneralAudioDatabase>.Instance.SlideIn,
                                    MonoSingleton<GeneralAudioDatabase>.Instance.SlideInLevel);
    }

    private void OnNextButtonClick()
    {
        // Unsubscribing before the outro keeps repeat clicks from starting it again.
        nextButton.OnClick -= OnNextButtonClick;

        Outro(OnOutroEnd);
    }

    private void OnOutroEnd() 
    {
        if (OnNext != null)
        {
            OnNext();
        }
    }
}
