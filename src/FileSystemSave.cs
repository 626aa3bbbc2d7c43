/*
 * Stores one save blob as gamesave.json under Unity's persistent data path. Load, save and delete
 * each raise their event synchronously, before the method returns.
 */
using System;
using System.IO;
using UnityEngine;

public class FileSystemSave: ISaveDataApi
{
	public event Action<LoadResult, byte[]> OnDataLoaded;
	public event Action<bool> OnDataSaved;
	public event Action<bool> OnDataDeleted;

	private readonly string saveDataPath = Application.persistentDataPath + "/gamesave.json";

	public FileSystemSave()
	{
	}

	public void LoadData()
	{
		byte[] data = null;
		var result = LoadResult.Success;

		// A missing file is reported as FileNotFound with null data. No exception is raised for
		// this case.
		if (!File.Exists(saveDataPath))
		{
			result = LoadResult.FileNotFound;
		}
		else
		{
			data = File.ReadAllBytes(saveDataPath);
		}

		if (OnDataLoaded != null)
		{
			OnDataLoaded(result, data);
		}
	}

	public void SaveData(byte[] data)
	{
		File.WriteAllBytes(saveDataPath, data);

		if (OnDataSaved != null)
		{
			OnDataSaved(true);
		}
	}

	public void DeleteData()
	{
		File.Delete(saveDataPath);

		if (OnDataDeleted != null)
		{
			OnDataDeleted(true);
		}
	}

	public void Loop()
	{
	}
}
