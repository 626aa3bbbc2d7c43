/*
 * Intro screen for one arena. Show fills the "#current of #max" title, sets up a single arena
 * panel whose button uses the localized "rb_ok" text, and slides in. Choosing the arena slides the
 * screen out and then raises OnDone.
 */
using UnityEngine;
using UnityEngine.UI;

public class RMArenaIntroUIView : SlideUIMenu {

	public Text title;
	public MapIntroUIView_ArenaSide arena;

	public event System.Action OnDone;

	public void Show(MapProperties mapProperties, int arenaIndex) {

		string titleMessage = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_arena_title");
		// arenaIndex is shown as given; the total comes from the current tournament's numArenas.
		titleMessage = titleMessage.Replace ("#current", arenaIndex.ToString());
		titleMessage = titleMessage.Replace ("#max", Main.Instance.currentTournament.tournamentData.numArenas.ToString());
		title.text = titleMessage.ToUpper();


		string arenaSideButtonMessage = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_ok").ToUpper();
		arena.Init(mapProperties, arenaSideButtonMessage);

		// Each Show call adds this handler again.
		arena.OnChosen += HandleOnArenaChosen;

		Intro();
	}

	void HandleOnArenaChosen(MapProperties mapProperties) {
		Outro(() => {
			if(OnDone != null) {
				OnDone.Invoke();
			}
		});
	}
}
