/*
 * Three tests drive the title scene that TitleMenuTestScene builds, reading the title model's
 * state machine, the views' active flags and the stored save values: a boot whose save turns out
 * corrupt, a profile switch while the menu is open, and the options menu's volume and difficulty
 * buttons. Each test begins with Scene.StartMain, and through it TestWorld.Start, so no save, bus
 * handler or singleton from an earlier test reaches it. Where no frame would supply an input, the
 * tests call Scene.PressA, PressOk and SwitchUser themselves. Texts are compared through Text and
 * also checked for the not-found marker, so a missing localisation key fails the test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;
using Scene = TitleMenuTestScene;

/// <summary>
/// Jobs 1, 25 and 17 in the title scene (TitleMenuTestScene builds it). Main's loop drives the title
/// model frame by frame until the press-A screen hands over to the platform, whose Init runs the
/// licence check: it asks to quit within that frame, so from there on the tests call what the
/// frames, buttons and animations would call.
/// </summary>
public class TitleMenuTests
{
	[Fact]
	public void BootWaitsForPressAThenPassesTheTrialAndCorruptSaveGatesToTheTitleMenu()
	{
		Main main = Scene.StartMain();
		RTModel title = Scene.Open(main);
		RTView view = title.scene.view;
		// A nonzero index is stored before the press, so the 0 read later shows that the corrupt
		// load reset the save rather than keeping this value.
		GameSaveManager.StoreIntValue(GameSaveDataId.currentTournamentIndex, 4);
		// With no press, thirty frames leave the model on the press-A screen, with the title menu
		// still hidden.
		TestWorld.RunFrames(30);
		Assert.Equal("RTPressAState", title.stateMachine.currentState.StateId);
		Assert.True(view.pressAUiView.gameObject.activeSelf);
		Assert.False(view.titleMenuSceneView.gameObject.activeSelf);

		// The signed-in user's save turns out corrupt when the press loads it.
		File.WriteAllText(SaveTests.SaveFilePath, "not a save");
		// Each transition is recorded as "last>next", because RunUntil steps through the
		// intermediate trial-check state without the test seeing it.
		List<string> changes = new List<string>();
		title.stateMachine.OnStateChanged += (last, next) => changes.Add(last.Name + ">" + next.Name);
		Scene.PressA(title);
		TestWorld.RunUntil(() => title.stateMachine.currentState is RTCheckGameSaveCorruptionState);

		Assert.False(view.pressAUiView.gameObject.activeSelf);
		Assert.Contains("RTPressAState>RTCheckIsTrialState", changes);
		Assert.Contains("RTCheckIsTrialState>RTCheckGameSaveCorruptionState", changes);
		OKPopUpUIView warning = UnityEngine.Object.FindObjectOfType<OKPopUpUIView>();
		// The label holds the localised text in upper case, so the expected value is upper-cased
		// the same way.
		Assert.Equal(Text("rb_warning_save_corrupted").ToUpper(), warning.messageLabel.text);
		Assert.DoesNotContain("TEXT NOT FOUND", warning.messageLabel.text);
		// Showing the warning clears the flag, so the same corrupt load cannot raise the warning a
		// second time.
		Assert.False(GameSaveManager.LastLoadWasSaveCorrupt, "the warning is shown once per corrupt load");
		Assert.Equal(0, GameSaveManager.RetrieveIntValue(GameSaveDataId.currentTournamentIndex));
		Assert.False(view.titleMenuSceneView.gameObject.activeSelf);

		// PressOk clicks OK and then reports the Outro end, and that alone moves the model to the
		// title menu, with no frames run.
		Scene.PressOk(warning);
		Assert.Equal("RTTitleMenuState", title.stateMachine.currentState.StateId);
		Assert.True(view.titleMenuSceneView.gameObject.activeSelf);
		// No game mode is chosen yet on reaching the title menu.
		Assert.Equal(GameMode.None, main.currentGameMode);
	}

	[Fact]
	public void AChangeOfUserWarnsThenLoadsTheNewUsersSaveAndReturnsToTheTitleMenu()
	{
		// The save is pumped to disk holding index 4, and its file is then deleted, so the
		// in-memory value (4) and the value the next load finds (none, so 0) differ.
		RTModel title = Scene.ToTitleMenu(Scene.StartMain());
		GameSaveManager.StoreIntValue(GameSaveDataId.currentTournamentIndex, 4);
		SaveTests.Pump();
		// The profile switched to has no save yet.
		File.Delete(SaveTests.SaveFilePath);

		// The event is raised with a default UserInformation; the test relies only on the switch
		// being raised, not on who the user is.
		Scene.SwitchUser();
		OKPopUpUIView warning = UnityEngine.Object.FindObjectOfType<OKPopUpUIView>();
		Assert.Equal(Text("rb_change_user_warning").ToUpper(), warning.messageLabel.text);
		Assert.DoesNotContain("TEXT NOT FOUND", warning.messageLabel.text);
		Assert.False(title.scene.view.titleMenuSceneView.gameObject.activeSelf);
		// The warning alone loads nothing: the old user's value 4 is still held until OK is
		// pressed.
		Assert.Equal(4, GameSaveManager.RetrieveIntValue(GameSaveDataId.currentTournamentIndex));

		Scene.PressOk(warning);
		// After OK the model waits in RTChangeUserState behind the loading message until the save
		// manager's loop runs.
		Assert.Equal("RTChangeUserState", title.stateMachine.currentState.StateId);
		Assert.Equal(Text("rb_loading_user_data").ToUpper(), UnityEngine.Object.FindObjectOfType<RBMessageFadeUIView>().title.text);
		Assert.DoesNotContain("TEXT NOT FOUND", UnityEngine.Object.FindObjectOfType<RBMessageFadeUIView>().title.text);

		// The load, as Main.Update pumps it each frame.
		SaveTests.Pump();
		// One pump finishes the load, which returns the model to the title menu with the new
		// profile's empty save, hence index 0.
		Assert.Equal("RTTitleMenuState", title.stateMachine.currentState.StateId);
		Assert.Equal(0, GameSaveManager.RetrieveIntValue(GameSaveDataId.currentTournamentIndex));
		Assert.True(title.scene.view.titleMenuSceneView.gameObject.activeSelf);
	}

	[Fact]
	public void OptionsStepVolumesToTenThenWrapToMuteAndAskBeforeLeavingDeadly()
	{
		Main main = Scene.StartMain();
		RTModel title = Scene.ToTitleMenu(main);
		Scene.CreateOptionsMenu();
		title.scene.view.titleMenuSceneView.optionsButton.onButtonClick();
		Assert.Equal("RTOptionsState", title.stateMachine.currentState.StateId);
		OptionsMenuUIView options = UnityEngine.Object.FindObjectOfType<OptionsMenuUIView>();
		AudioManager audio = MonoSingleton<AudioManager>.Instance;
		// A music channel is playing so that each level change can be read back as that channel's
		// volume.
		AudioChannel music = audio.PlayMusic(AudioClip.Create("Title", 44100, 1, 44100, false));

		// Starting at music 9 and sfx 10 puts both one click from the top: music goes 9 to 10,
		// then wraps to 0 (muted), then to 1, while sfx wraps from 10 to 0 in a single click.
		GameSaveManager.StoreIntValue(GameSaveDataId.musicLevel, 9);
		GameSaveManager.StoreIntValue(GameSaveDataId.sfxLevel, 10);
		options.muteMusicButton.onButtonClick();
		Assert.Equal(10, GameSaveManager.RetrieveIntValue(GameSaveDataId.musicLevel));
		Assert.Equal(Text("rb_music").ToUpper() + ": 100%", options.pauseHelp.text);
		Assert.DoesNotContain("TEXT NOT FOUND", options.pauseHelp.text);
		// The third argument compares to three decimal places.
		Assert.Equal(AudioManager.maxVolumeMusic, music.volume, 3);
		options.muteMusicButton.onButtonClick();
		Assert.Equal(0, GameSaveManager.RetrieveIntValue(GameSaveDataId.musicLevel));
		Assert.True(audio.muteMusic);
		Assert.Equal(Text("rb_music").ToUpper() + ": " + Text("rb_disabled").ToUpper(), options.pauseHelp.text);
		Assert.DoesNotContain("TEXT NOT FOUND", options.pauseHelp.text);
		Assert.Equal(0f, music.volume, 3);
		// The music of a scene that starts while music is muted is heard again once it is unmuted.
		AudioChannel sceneMusic = audio.PlayMusic(AudioClip.Create("Map", 44100, 1, 44100, false));
		// This click moves music from 0 to 1, which unmutes both the earlier channel and the one
		// started while muted.
		options.muteMusicButton.onButtonClick();
		Assert.Equal(1, GameSaveManager.RetrieveIntValue(GameSaveDataId.musicLevel));
		Assert.False(audio.muteMusic);
		Assert.False(sceneMusic.mute);
		// The volume scales with the level: level 10 gave maxVolumeMusic, so level 1 gives a tenth
		// of it.
		Assert.Equal(AudioManager.maxVolumeMusic / 10, music.volume, 3);
		options.muteSFXButton.onButtonClick();
		Assert.Equal(0, GameSaveManager.RetrieveIntValue(GameSaveDataId.sfxLevel));
		Assert.True(audio.muteSFX);
		// Muting sound effects leaves the music's mute state untouched.
		Assert.False(audio.muteMusic);

		// Leaving Deadly asks first, and no keeps it; other levels toggle at once.
		main.SetDifficultyLevel(Main.DifficultyLevel.Deadly);
		// From Deadly the click hides the options menu and opens a yes/no pop-up instead of
		// changing the level.
		options.difficultyButton.onButtonClick();
		Assert.False(options.gameObject.activeSelf);
		// No closes the pop-up, shows the options again and keeps Deadly.
		UnityEngine.Object.FindObjectOfType<YesNoPopUpUIView>().noButton.onButtonClick();
		Assert.True(options.gameObject.activeSelf);
		Assert.Equal(Main.DifficultyLevel.Deadly, main.GetDifficultyLevel());
		options.difficultyButton.onButtonClick();
		// Yes applies the change, and from Deadly the next level is Normal.
		UnityEngine.Object.FindObjectOfType<YesNoPopUpUIView>().yesButton.onButtonClick();
		Assert.True(options.gameObject.activeSelf);
		Assert.Equal(Main.DifficultyLevel.Normal, main.GetDifficultyLevel());
		// From Normal the click goes straight to Hard, with no pop-up.
		options.difficultyButton.onButtonClick();
		Assert.Null(UnityEngine.Object.FindObjectOfType<YesNoPopUpUIView>());
		Assert.Equal(Main.DifficultyLevel.Hard, main.GetDifficultyLevel());
	}

	/// <summary>
	/// Reads a key from the LocalizedTextDatabase singleton that TestWorld.LoadDatabases built for
	/// this test.
	/// </summary>
	static string Text(string key)
	{
		return MonoSingleton<LocalizedTextDatabase>.Instance.Get(key);
	}
}
