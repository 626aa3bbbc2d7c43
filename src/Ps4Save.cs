/*
 * Implements ISaveDataApi over the PS4 SavedGame plugin, using a single fixed save slot. The
 * constructor initialises the plugin and subscribes to its log and SaveLoad events, and Loop runs
 * the plugin's Update. LoadData, SaveData and DeleteData start operations whose outcomes come back
 * through those handlers, which re-raise them as OnDataLoaded, OnDataSaved or OnDataDeleted. Some
 * outcomes are reported synchronously instead: a missing or corrupt slot on load, and a save
 * request the plugin rejects.
 */
using System;
using Sony.PS4.SavedGame;
using UnityEngine;

public class Ps4Save : ISaveDataApi
{
	public event Action<LoadResult, byte[]> OnDataLoaded;
	public event Action<bool> OnDataSaved;
	public event Action<bool> OnDataDeleted;
	
	/// <summary>
	/// Compared against the value SaveLoad.Exists returns; LoadData maps each to a LoadResult.
	/// </summary>
	const uint fileNotFoundErrorCode = 0x809F0008;
	const uint saveCorruptErrorCode = 0x809F000F;
	const string saveDirPrefix = "AutoSave";
	readonly string streamingAssetPath;

	public Ps4Save()
	{
		// Read once here and reused whenever slot parameters are built.
		streamingAssetPath = Application.streamingAssetsPath;
		
		Sony.PS4.SavedGame.Main.Initialise();
		
		Sony.PS4.SavedGame.Main.OnLog += OnLog;
		Sony.PS4.SavedGame.Main.OnLogWarning += OnLogWarning;
		Sony.PS4.SavedGame.Main.OnLogError += OnLogError;

		SaveLoad.OnGameSaved += OnSavedGameSaved;
		SaveLoad.OnGameLoaded += OnSavedGameLoaded;
		SaveLoad.OnGameDeleted += OnSavedGameDeleted;
		SaveLoad.OnCanceled += OnSavedGameCanceled;
		SaveLoad.OnSaveError += OnSaveError;
		SaveLoad.OnLoadError += OnLoadError;
		SaveLoad.OnLoadNoData += OnLoadNoData;
	}

	/// <summary>
	/// The plugin's Update runs only through this method.
	/// </summary>
	public void Loop()
	{
		Sony.PS4.SavedGame.Main.Update();
	}

	/// <summary>
	/// Checks the slot synchronously first. Not found reports FileNotFound at once, and corrupt
	/// deletes the slot and reports SaveCorrupted. Zero starts a load answered by
	/// OnSavedGameLoaded, OnLoadNoData or OnLoadError, and any other code throws with the value in
	/// hex.
	/// </summary>
	public void LoadData()
	{
		var saveGameSlotParams = GetSaveGameSlotParams();
		
		uint exist = SaveLoad.Exists(saveGameSlotParams);

		if (exist == fileNotFoundErrorCode)
		{
			DispatchOnLoaded(LoadResult.FileNotFound);
		}
		else if (exist == saveCorruptErrorCode)
		{
			SaveLoad.Delete(saveGameSlotParams, false);
			DispatchOnLoaded(LoadResult.SaveCorrupted);
		}
		else if (exist == 0)
		{							
			SaveLoad.LoadGame(saveGameSlotParams, false);
		}
		else
		{
			throw new Exception($"Error trying to see if save files exist 0x{exist:X}");
		}
	}

	/// <summary>
	/// A false return from SaveGame reports failure immediately; otherwise the result arrives later
	/// through OnSavedGameSaved or OnSaveError.
	/// </summary>
	public void SaveData(byte[] data)
	{
		Debug.Log("Writing data");
		var saveGameSlotParams = GetSaveGameSlotParams();

		// Fix for "not enough space" not being visible to end user
		saveGameSlotParams.noSpaceSysMsg = SaveLoad.DialogSysmsgType.NOSPACE_CONTINUABLE;
		
		// Try to save
		if (!SaveLoad.SaveGame(data, saveGameSlotParams, false))
		{
			Debug.LogError("SaveGame returned false!");
			DispatchOnSaved(false);
		}
	}

	/// <summary>
	/// Nothing is dispatched here; OnDataDeleted is raised only from OnSavedGameDeleted, and only
	/// with true.
	/// </summary>
	public void DeleteData()
	{
		var saveGameSlotParams = GetSaveGameSlotParams();
		SaveLoad.Delete(saveGameSlotParams, false);
	}

	/// <summary>
	/// Builds a fresh parameter object on each call with fixed names, so every operation targets
	/// the same slot; dirName concatenates to "AutoSavesave".
	/// </summary>
	SaveLoad.SavedGameSlotParams GetSaveGameSlotParams()
	{
		return new SaveLoad.SavedGameSlotParams()
		{
			dirName = saveDirPrefix + "save", // Max 32 chars
			fileName = "save",
			iconPath = streamingAssetPath + "/PS4SaveIcon.png",
			newTitle = "save",
			title = "save",
			subTitle = "Insane Robots Save Data",
			detail = "Insane Robots Save Data",
			titleId = null,
			userId = 0
		};
	}
	
	void OnLoadNoData(Sony.PS4.SavedGame.Messages.PluginMessage msg)
	{
		Debug.Log("SAVE Nothing to load");
		DispatchOnLoaded(LoadResult.FileNotFound);
	}

	void OnLoadError(Sony.PS4.SavedGame.Messages.PluginMessage msg)
	{
		Debug.LogError("SAVE Failed to load - Msg: '" + msg.Text + "' Type: '" + msg.type + "'");
		// A load error is reported as FileNotFound, the same as no data, so OnDataLoaded alone
		// does not tell the two apart.
		DispatchOnLoaded(LoadResult.FileNotFound);
	}

	/// <summary>
	/// Fetches the bytes from the plugin once the load event fires; a null result throws instead of
	/// dispatching.
	/// </summary>
	void OnSavedGameLoaded(Sony.PS4.SavedGame.Messages.PluginMessage msg)
	{
		Debug.Log("SAVE Game loaded");
		byte[] loadedGame = SaveLoad.GetLoadedGame();
		if (loadedGame != null)
		{
			DispatchOnLoaded(LoadResult.Success, loadedGame);
		}
		else
		{
			throw new Exception();
		}

	}

	void OnSaveError(Sony.PS4.SavedGame.Messages.PluginMessage msg)
	{
		Debug.LogError("SAVE Failed to save - Msg: '" + msg.Text + "' Type: '" + msg.type + "'");
		DispatchOnSaved(false);
	}

	/// <summary>
	/// A cancel raises no event of its own, so OnDataSaved is not invoked here.
	/// </summary>
	void OnSavedGameCanceled(Sony.PS4.SavedGame.Messages.PluginMessage msg)
	{
		Debug.LogError("SAVE Game save cancelled");
	}

	void OnSavedGameDeleted(Sony.PS4.SavedGame.Messages.PluginMessage msg)
	{
		Debug.Log("SAVE Save deleted");
		OnDataDeleted?.Invoke(true);
	}

	void OnLog(Sony.PS4.SavedGame.Messages.PluginMessage message)
	{
		Debug.Log("SAVE " + message.Text);
	}

	void OnLogWarning(Sony.PS4.SavedGame.Messages.PluginMessage message)
	{
		Debug.LogWarning("SAVE " + message.Text);
	}

	void OnLogError(Sony.PS4.SavedGame.Messages.PluginMessage message)
	{
		Debug.LogError("SAVE " + message.Text);
	}

	void OnSavedGameSaved(Sony.PS4.SavedGame.Messages.PluginMessage msg)
	{
		Debug.Log("SAVE Game saved");
		DispatchOnSaved(true);
	}

	/// <summary>
	/// data stays null for every result except Success.
	/// </summary>
	void DispatchOnLoaded(LoadResult loadResult, byte[] data = null)
	{
		OnDataLoaded?.Invoke(loadResult, data);
	}

	void DispatchOnSaved(bool success)
	{
		OnDataSaved?.Invoke(success);
	}
}
