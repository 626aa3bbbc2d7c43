/*
 * Loads, saves and deletes save bytes, each operation answering through a matching event.
 */
using System;

public interface ISaveDataApi {
	event Action<LoadResult, byte[]> OnDataLoaded;
	event Action<bool> OnDataSaved;
	event Action<bool> OnDataDeleted;

	void LoadData();
	void SaveData(byte[] data);
	void DeleteData();
	void Loop();
}
