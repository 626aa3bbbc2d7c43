/*
 * Offers the player a choice between two arenas for the next stage. Show builds the arena title,
 * picks two new map ids, makes their properties differ, initializes both panels and gives the left
 * button initial focus. Gamepad selection moves the action icon to the focused side. A click
 * slides the screen out and then raises OnArenaChosen with that side's properties.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class RMChooseArenaUIView : SlideUIMenu {

	public Text title;
	public MapIntroUIView_ArenaSide leftArena;
	public MapIntroUIView_ArenaSide  rightArena;


	string messageWithoutIcon;

	public event System.Action<MapProperties> OnArenaChosen;

	public void Show(RMTournamentModel tournament, HexMapId currentMapId) {

		// currentArenaIndex is zero-based, so 1 is added for display; index 0 shows as 1.
		int arenaIndex = Main.Instance.currentTournament.currentArenaIndex + 1;
		string titleMessage = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_arena_title");
		titleMessage = titleMessage.Replace ("#current", arenaIndex.ToString());
		titleMessage = titleMessage.Replace ("#max", Main.Instance.currentTournament.tournamentData.numArenas.ToString());
		title.text = titleMessage.ToUpper();


		messageWithoutIcon = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_choose").ToUpper();

		// The list starts with the current map and is passed to RetrieveNewMapId. After the first
		// pick is added, the second call receives both earlier ids.
		List<HexMapId> arenaList = new List<HexMapId>{ 
			currentMapId
		};

		List<string> uniqueArena = GameSaveManager.RetrieveOwnedArenaList();

		HexMapId winnerArena = Main.Instance.currentTournament.RetrieveNewMapId(arenaList);
		arenaList.Add(winnerArena);

		HexMapId loserArena = Main.Instance.currentTournament.RetrieveNewMapId(arenaList);

		MapProperties leftArenaProp = MapProperties.RetrieveMapPropertiesFromTournament(winnerArena, tournament.tournamentData, Main.Instance.currentTournament.currentArenaIndex);
		MapProperties rightArenaProp = MapProperties.RetrieveMapPropertiesFromTournament(loserArena, tournament.tournamentData, Main.Instance.currentTournament.currentArenaIndex);

		int debugCounter = 0;
		// The right side's properties are regenerated for the same map id until they differ from
		// the left side's. After 100 tries the loop logs an error and keeps a matching pair.
		while(leftArenaProp.IsSameAs (rightArenaProp)) {
			rightArenaProp = MapProperties.RetrieveMapPropertiesFromTournament(loserArena, tournament.tournamentData, Main.Instance.currentTournament.currentArenaIndex);
			debugCounter ++;

			if(debugCounter >= 100) {
				Debug.LogError("Couldn't create two maps with different properties after " + debugCounter + " iterations");
				break;
			}
		}

		// Both panels show the localized "rb_choose" text; any icon prefix is added later by the
		// panel itself.
		leftArena.Init(leftArenaProp, messageWithoutIcon);
		rightArena.Init(rightArenaProp, messageWithoutIcon);

		leftArena.OnChosen += HandleOnArenaChosen;
		rightArena.OnChosen += HandleOnArenaChosen;
		leftArena.OnGamepadSelect += HandleOnArenaSelected;
		rightArena.OnGamepadSelect += HandleOnArenaSelected;

		Intro();

		SetInitialSelectedUIElement(leftArena.chooseButton.gameObject);
	}

	void HandleOnArenaChosen(MapProperties mapProperties) {
		Outro(() => {
			if(OnArenaChosen != null) {
				OnArenaChosen(mapProperties);
			}
		});
	}

	void HandleOnArenaSelected(MapProperties mapProperties) {
		Debug.Log ("HandleOnArenaSelected: " + mapProperties.mapId);
		// The panels are told apart by comparing their mapProperties with ==. The side that
		// matches shows the icon and the other side hides it.
		if(leftArena.mapProperties == mapProperties) {
			leftArena.SetShowIcon(true);
			rightArena.SetShowIcon(false);
		} else {
			leftArena.SetShowIcon(false);
			rightArena.SetShowIcon(true);
		}
	}
}
